// Children: Label (UILabel, level number), Score (UILabel, best score S..E), Lock, New (GameObjects); the object is named "ButtonLevel" + two digits (GUIControllerCover.SelectLevel reads them).
using UnityEngine;

public class GUILevel : MonoBehaviour
{
    private GameObject receiver;
    private bool isLock;

    /// <summary>
    /// levelState: "Lock", "New", "NA" (opened, no score yet) or the best score S/A/B/C/D/E.
    /// </summary>
    public void SetLevelButton(string levelState, int levelIndex, GameObject receiver)
    {
        this.receiver = receiver;
        isLock = levelState == "Lock";

        transform.FindChild("Label").GetComponent<UILabel>().text = levelIndex.ToString();
        transform.FindChild("Score").GetComponent<UILabel>().text =
            (isLock || levelState == "New" || levelState == "NA") ? string.Empty : levelState;
        transform.FindChild("Lock").gameObject.SetActive(isLock);
        transform.FindChild("New").gameObject.SetActive(levelState == "New");
    }

    void OnClick()
    {
        if (isLock || receiver == null)
            return;
        receiver.SendMessage("SelectLevel", gameObject);
    }
}
