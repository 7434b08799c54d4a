/*
 * Holds what one level run yields: gold, diamon, lists of skill, item and unlocked-item IDs, a
 * score string and a death count. All are plain read/write properties with no logic.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡获得物品记录.
/// </summary>
public class LevelAcquisition {
   
		private int gold;
		private int diamon;
		private List<string> skillIDs;
		private List<string> itemIDs;
		private List<string> unLockItemIDs;
		private string levelScore;
		private int deaths;
		
		/// <summary>
		/// The three lists start empty so callers can Add at once. levelScore stays null and deaths
		/// stays 0 until they are set.
		/// </summary>
		public LevelAcquisition ()
		{
				gold = 0;
				diamon = 0;
				skillIDs = new List<string> ();
				itemIDs = new List<string> ();
				unLockItemIDs = new List<string> ();
		}
		
		public int Gold {
				get {
						return gold;
				}
				set {
						gold = value;
				}
		}
		
		public int Diamon {
				get {
						return diamon;
				}
				set {
						diamon = value;
				}
		}
		
		/// <summary>
		/// The setter replaces the list reference itself; it does not copy the contents.
		/// </summary>
		public List<string> SkillIDs {
				get {
						return skillIDs;
				}
				set {
						skillIDs = value;
				}
		}
		
		public List<string> ItemIDs {
				get {
						return itemIDs;
				}
				set {
						itemIDs = value;
				}
		}
		
		public List<string> UnLockItemIDs {
				get {
						return unLockItemIDs;
				}
				set {
						unLockItemIDs = value;
				}
		}
		
		public string LevelScore {
				get {
						return levelScore;
				}
				set {
						levelScore = value;
				}
		}
		
		public int Deaths {
				get {
						return deaths;
				}
				set {
						deaths = value;
				}
		}
}
