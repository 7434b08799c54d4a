/*
 * Callback interface that gets a role's moves, stands, turns, damage, Mp cost, knockback and
 * death.
 */
using UnityEngine;

public interface RoleListener {
	void OnRoleMove(Size dir);
	void OnRoleStand(Size dir);
	void OnRoleTurn(Size dir);
	void OnRoleApplyDamage(DamageEvent damageEvent);
	void OnRoleCostMp(float cost);
	void OnRoleKnockBack(float powerX, float powerY);
	void OnRoleDie(Role role);
}
