// Children: one HUD skill button per hero skill, named "Skill" + skill id (e.g. Skill002); shown only when the player has that skill.
using UnityEngine;
using System.Collections.Generic;

public class GUIInterfaceSkill : MonoBehaviour
{
    /// <summary>
    /// skillIDs: the player's skills, "-1" = none.
    /// </summary>
    public void SetSkills(List<string> skillIDs)
    {
        foreach (Transform child in transform)
        {
            if (child.name.StartsWith("Skill"))
            {
                child.gameObject.SetActive(skillIDs.Contains(child.name.Substring(5)));
            }
        }
    }
}
