/*
 * Needs GlobalManager.playerScript bound; side is ignored, so with the hero at x 400, roles at 300
 * and 500 compare equal.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 按与主角的水平距离由近到远排序。
/// </summary>
public class RoleDisToPlayerCompare : IComparer<Role>
{
	public int Compare(Role a, Role b)
	{
		float playerX = GlobalManager.playerScript.transform.position.x;
		float disA = Mathf.Abs(a.transform.position.x - playerX);
		float disB = Mathf.Abs(b.transform.position.x - playerX);
		return disA.CompareTo(disB);
	}
}
