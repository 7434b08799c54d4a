// Children: LabelScore, LabelGold, LabelDiamond (UILabels), Gain (reward popup) with Gain/Icon (UISprite) and Gain/LabelGain (UILabel), ButtonContinue (sends ButtonWinContinue to GUIController), Buttons (holds NextLevel/Restart/Back).
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Init fills the score labels and queues every reward; each Continue tap then calls NextObject to
/// show one queued reward.
/// </summary>
public class GUILevelWin : MonoBehaviour
{
    /// <summary>
    /// Parallel to gainIDs: entry i of both lists is one reward, queued as items got, then items
    /// unlocked, then skills.
    /// </summary>
    private List<GainType> gainTypes = new List<GainType>();
    private List<string> gainIDs = new List<string>();
    private int gainIndex;

    public void Init(LevelAcquisition acquisition)
    {
        transform.FindChild("LabelScore").GetComponent<UILabel>().text = acquisition.LevelScore;
        transform.FindChild("LabelGold").GetComponent<UILabel>().text = acquisition.Gold.ToString();
        transform.FindChild("LabelDiamond").GetComponent<UILabel>().text = acquisition.Diamon.ToString();

        // Clearing lets a panel be reused: without it a second Init would append to the previous
        // win's rewards.
        gainTypes.Clear();
        gainIDs.Clear();
        gainIndex = 0;
        AddGains(GainType.GetItem, acquisition.ItemIDs);
        AddGains(GainType.UnLockItem, acquisition.UnLockItemIDs);
        AddGains(GainType.UnLockSkill, acquisition.SkillIDs);

        // Only Continue is left visible, so the player must step through the rewards before the
        // level buttons appear.
        transform.FindChild("Gain").gameObject.SetActive(false);
        transform.FindChild("Buttons").gameObject.SetActive(false);
        transform.FindChild("ButtonContinue").gameObject.SetActive(true);
    }

    /// <summary>
    /// ids must not be null; an empty list queues nothing.
    /// </summary>
    void AddGains(GainType type, List<string> ids)
    {
        foreach (string id in ids)
        {
            gainTypes.Add(type);
            gainIDs.Add(id);
        }
    }

    /// <summary>
    /// 下一个奖励弹窗，奖励都看完后显示 NextLevel/Restart/Back 按钮
    /// </summary>
    public void NextObject()
    {
        GameObject gain = transform.FindChild("Gain").gameObject;
        // With no rewards at all, the first tap goes straight here; every later tap keeps landing
        // here.
        if (gainIndex >= gainIDs.Count)
        {
            gain.SetActive(false);
            transform.FindChild("ButtonContinue").gameObject.SetActive(false);
            transform.FindChild("Buttons").gameObject.SetActive(true);
            return;
        }

        string id = gainIDs[gainIndex];
        string text;
        string sprite;
        if (gainTypes[gainIndex] == GainType.UnLockSkill)
        {
            text = "解锁技能";
            sprite = "icon_skill_" + id;
        }
        else
        {
            ItemData itemData = GlobalManager.dataManageSystemScript.DB_GetItemData(id);
            text = (gainTypes[gainIndex] == GainType.GetItem ? "获得装备 " : "解锁装备 ")
                + (itemData == null ? id : itemData.itemName);
            // A missing item shows its raw id and falls back to the weapon icon: id 012 gives
            // icon_weapon_012, or icon_armor_012 when its data says Armor.
            sprite = (itemData != null && itemData.type == ItemType.Armor ? "icon_armor_" : "icon_weapon_") + id;
        }
        gain.transform.FindChild("LabelGain").GetComponent<UILabel>().text = text;
        gain.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = sprite;
        gain.SetActive(true);
        gainIndex++;
    }
}
