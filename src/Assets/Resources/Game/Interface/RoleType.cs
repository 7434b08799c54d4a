/*
 * Lists the RoleState values for what a role is doing.
 */
using UnityEngine;

public enum RoleState {
	Moving,
	Standing,
	Casting,
	Break,
	Dizzying,
	Death,
	Reviving,
	Jump,
	BeKnock
}
