// Children: CheckboxPower, CheckboxPhysique, CheckboxAgility, CheckboxMagic, CheckboxSolid, CheckboxConstruct, CheckboxWrapSkill, CheckboxAssaultSkill, CheckboxEarthquakeSkill, CheckboxTornadoSkill (UICheckbox; a tap sends SelectProperty to GUIControllerReady), each with a child Label (UILabel, "LV<level>").
using UnityEngine;

public class GUIProperty : MonoBehaviour
{
    public void SetPropertyLevel(PlayerData playerData)
    {
        SetLevel("CheckboxPower", playerData.strength);
        SetLevel("CheckboxPhysique", playerData.health);
        SetLevel("CheckboxAgility", playerData.agility);
        SetLevel("CheckboxMagic", playerData.magic);
        SetLevel("CheckboxSolid", playerData.wallArmor);
        SetLevel("CheckboxConstruct", playerData.wallHealth);
        SetLevel("CheckboxWrapSkill", playerData.wrap);
        SetLevel("CheckboxAssaultSkill", playerData.assault);
        SetLevel("CheckboxEarthquakeSkill", playerData.earthquake);
        SetLevel("CheckboxTornadoSkill", playerData.tornado);
    }

    //teachHelper waits for the text of CheckboxPower/Label to change after an upgrade
    void SetLevel(string checkboxName, int level)
    {
        transform.FindChild(checkboxName + "/Label").GetComponent<UILabel>().text = "LV" + level;
    }
}
