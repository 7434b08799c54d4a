// Children: Icon (UISprite "icon_weapon_<id>" / "icon_armor_<id>"), LabelName, LabelDescription, LabelAbility (UILabels).
using UnityEngine;

public class GUIItemInfo : MonoBehaviour
{
    /// <summary>
    /// Writes the item's name, description and ability into the child labels. The icon prefix
    /// depends only on whether the type is Weapon; every other type gets icon_armor_. So a Weapon
    /// with itemID 003 shows icon_weapon_003.
    /// </summary>
    public void SetItemInfo(ItemData itemData, string itemID)
    {
        transform.FindChild("Icon").GetComponent<UISprite>().spriteName =
            (itemData.type == ItemType.Weapon ? "icon_weapon_" : "icon_armor_") + itemID;
        transform.FindChild("LabelName").GetComponent<UILabel>().text = itemData.itemName;
        transform.FindChild("LabelDescription").GetComponent<UILabel>().text = itemData.descrition;
        transform.FindChild("LabelAbility").GetComponent<UILabel>().text = itemData.specialAbility;
    }
}
