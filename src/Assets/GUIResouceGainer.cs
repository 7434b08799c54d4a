/*
 * Declares gain kinds and an interface for refreshing GUI content.
 */
using UnityEngine;

public enum GainType
{
    GetItem,UnLockItem,UnLockSkill
}

public interface GUIContentUpdater
{
    void UpdateGUIContent(PlayerData playerData);
    void UpdateGUIContent();
}
