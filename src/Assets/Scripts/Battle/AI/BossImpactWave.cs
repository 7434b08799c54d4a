using UnityEngine;

public class BossImpactWave : Ai
{
public BossImpactWave(Role role) : base(role) {
}

public BossImpactWave() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	// No condition node, so it casts whenever ExeRateControl passes.
	BTAction nodeActImpactWave= new BTAction(ActImpactWave);
	AiRoot.AddChild(nodeActImpactWave);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
protected override bool ExeRateControl (){
	// Cooldown readiness alone gates the cast here.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
		&& Role.State != RoleState.BeKnock
	&& Role.gameObject.GetComponent<ImpactWaveSkill>() != null
	&& Role.gameObject.GetComponent<ImpactWaveSkill>().IsReady;
}

/// <summary>
/// Act the impact wave.
/// </summary>
bool ActImpactWave() {
	Role.gameObject.GetComponent<ImpactWaveSkill>().CastSkill();
	return true;
}
}
