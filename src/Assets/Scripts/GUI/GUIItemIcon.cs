// Children: Icon (UISprite "icon_weapon_<id>" / "icon_armor_<id>"), New, UnBought (GameObjects); the object itself carries a UICheckbox (GUIControllerReady.SelectItemIcon checks it) and is named "Item" + id.
using UnityEngine;

public class GUIItemIcon : MonoBehaviour
{
    private GameObject receiver;

    /// <summary>
    /// draggablePanel: NGUI drags the item list through it (UIDragPanelContents).
    /// </summary>
    public void Init(UIDraggablePanel draggablePanel, GameObject receiver)
    {
        this.receiver = receiver;
    }

    public void SetItemIcon(string itemID, ItemType type, bool isNew, bool isBought)
    {
        // Any type other than Weapon takes the armour prefix, so item "004" as a weapon gives
        // "icon_weapon_004".
        transform.FindChild("Icon").GetComponent<UISprite>().spriteName =
            (type == ItemType.Weapon ? "icon_weapon_" : "icon_armor_") + itemID;
        SetItemIsNew(isNew);
        SetItemIsBought(isBought);
    }

    public void SetItemIsBought(bool isBought)
    {
        // The UnBought overlay is shown exactly while the item is not bought.
        transform.FindChild("UnBought").gameObject.SetActive(!isBought);
    }

    public void SetItemIsNew(bool isNew)
    {
        transform.FindChild("New").gameObject.SetActive(isNew);
    }

    void OnClick()
    {
        // The receiver is null until Init runs. SendMessage logs an error if the receiver has no
        // SelectItemIcon.
        if (receiver != null)
            receiver.SendMessage("SelectItemIcon", gameObject);
    }
}
