/*
 * Each modifier method takes an attribute's original value and returns a modified one, with
 * separate interfaces for current and base attributes.
 */
using UnityEngine;

/// <summary>
/// Declares no members; both modifier interfaces derive from it and share it as a common type.
/// </summary>
public interface AttriModifier { }

public interface CurrentAttriModifier : AttriModifier
{
    float CurrentAttPowerMod(float origin);
    float CurrentArmorMod(float origin);
    float CurrentMaxHpMod(float origin);
    float CurrentMaxMpMod(float origin);
    float CurrentMpRegenMod(float origin);
    float CurrentDogeRateMod(float origin);
    float CurrentAttSpeedMod(float origin);
    float CurrentSpeedMod(float origin);
    float CurrentCriticalRateMod(float origin);
}

public interface BaseAttriModifier : AttriModifier
{
    float BaseAttPowerMod(float origin);
    float BaseArmorMod(float origin);
    float BaseMaxHpMod(float origin);
    float BaseMaxMpMod(float origin);
    float BaseMpRegenMod(float origin);
    float BaseDogeRateMod(float origin);
    float BaseAttSpeedMod(float origin);
    float BaseSpeedMod(float origin);
    
    float BaseCriticalRateMod(float origin);
}
