/*
 * Computes randomized base damage for a hit and shows the configured hit effects on the target.
 * Effects are kept in three parallel lists that AddHittedEffect and ClearHittedEffect always
 * change together, so index i in each list describes one effect.
 */
using System.Collections.Generic;
using UnityEngine;
public class SkillEffect
{
    private List<string> effectsBoneAnim;
    private List<string> effectsClip;
    private List<Color> effectsColor;
    private float basicDamage;

    public float BasicDamage
    {
        get { return basicDamage; }
    }

    public SkillEffect()
    {
        effectsBoneAnim = new List<string>();
        effectsClip = new List<string>();
        effectsColor = new List<Color>();
    }

    public virtual bool OnHit(Role caster, Role hitted)
    {
        // A null target returns false before any damage is computed.
        if (hitted == null) { return false; }
		// Example: AttPower 50 and Armor 20 give 30, which is then rolled between 30*(1 - r) and
		// 30*(1 + r), where r is Constant.basicAttackRandomRange. Any result at or below zero
		// becomes 1.
		basicDamage = caster.AttPower - hitted.Armor;
		basicDamage = Random.RandomRange(basicDamage * (1.0f - Constant.basicAttackRandomRange) , basicDamage * (1.0f + Constant.basicAttackRandomRange));
        
		if (basicDamage <= 0.0f)
        {
			basicDamage = 1.0f;
        }
        if (effectsBoneAnim != null)
        {
            for (int i = 0; i < effectsBoneAnim.Count; i++)
            {
                BoneAnimEffectEmitter.EmitEffect(hitted.transform.position, hitted.FaceDir, effectsBoneAnim[i], effectsClip[i], Vector3.zero, effectsColor[i],1f);
            }
        }
        return true;
    }

    public void AddHittedEffect(string preName,string clipName, Color color)
    {
        effectsBoneAnim.Add(preName);
        effectsClip.Add(clipName);
        effectsColor.Add(color);               
    }

    public void AddHittedEffect(string preName, string clipName)
    {
        AddHittedEffect(preName, clipName, Color.white);
    }

    public void ClearHittedEffect()
    {
        effectsBoneAnim.Clear();
        effectsClip.Clear();
        effectsColor.Clear();
    }
}
