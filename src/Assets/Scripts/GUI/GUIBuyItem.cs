// Children: LabelCost (UILabel, the price); the buy button itself (ButtonBuyItemGold / ButtonBuyItemDiamond) sends ButtonBuyItem to GUIControllerReady.
using UnityEngine;

public class GUIBuyItem : MonoBehaviour
{
    public void SetBuyItemInfo(int cost)
    {
        transform.FindChild("LabelCost").GetComponent<UILabel>().text = cost.ToString();
    }
}
