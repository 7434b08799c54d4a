/*
 * Keeps a static list of roles and, as the single listener registered on each of them, counts
 * player deaths and records the MonsterID of each monster that dies before unregistering it. The
 * instance is created lazily. The counters and list are static, so they persist until ResetDeaths
 * or clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleManager : RoleListener {

	static List<Role> roles = new List<Role>();
	private static RoleManager instance;
	private static int playerDeaths = 0;
	private static List<string> monsterDeaths = new List<string>();
	private LevelBuilder levelBuilder;
	/// <summary>
	/// Stores GlobalManager.levelBuilderScript as it is when the instance is first created.
	/// </summary>
	public RoleManager(){
		levelBuilder = GlobalManager.levelBuilderScript;
	}
	
	public static RoleManager GetInstance() {
		
		if (instance == null) {
			instance = new RoleManager();	
		}
		
		return instance;
	}
	
	public static void RegisterRole(Role role) {
	
		// Registering a role twice does nothing, so the role never gets the listener twice from
		// this path.
		if (!roles.Contains(role)) {
			roles.Add(role);
			role.RegisterRoleListener(GetInstance());	
		}
	}
	
	public static void UnregisterRole(Role role) {
		if (roles.Contains(role)) {
			roles.Remove(role);
			role.UnregisterRoleListener(GetInstance());	
		}
	}
	
	#region RoleListener implementation
	
	
	public void OnRoleMove (Size dir)
	{
	}
	
	public void OnRoleStand (Size dir)
	{
	}
	
	public void OnRoleTurn (Size dir)
	{
	}
	
	public void OnRoleApplyDamage (DamageEvent damageEvent)
	{
	}
	
	public void OnRoleCostMp (float cost)
	{
	}
	
	public void OnRoleKnockBack (float powerX, float powerY)
	{
	}
	
	/// <summary>
	/// Deaths are recorded before the role is unregistered; a role that is neither Player nor
	/// Monster is just unregistered.
	/// </summary>
	public void OnRoleDie (Role role)
	{
		if(role is Player){
			playerDeaths++;
		}else if(role is Monster){
			monsterDeaths.Add((role as Monster).MonsterID);
		}
		UnregisterRole(role);	
	}
	
	#endregion
	
	
	
	public void ResetDeaths() {
		
		playerDeaths = 0;
		monsterDeaths.Clear();
	}
	
	public int GetPlayerDeaths() {
		
		return playerDeaths;
	}
	
	/// <summary>
	/// Returns the live list, so a later ResetDeaths or clear also empties the list the caller
	/// holds.
	/// </summary>
	public List<string> GetMonsterDeaths() {
		
		return monsterDeaths;
	}
	
	/// <summary>
	/// Clears the instance and all static state; the next GetInstance call builds a new instance.
	/// </summary>
	public void clear(){
		instance = null;
		playerDeaths = 0;
		monsterDeaths.Clear();
		roles.Clear();
	}
}
