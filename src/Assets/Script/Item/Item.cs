using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一个基础物品.
/// </summary>
/// <remarks>
/// 基础物品只涉及属性修饰.
/// </remarks> 
public class Item : AttriModifier,BaseAttriModifier
{
		/// <summary>
		/// 物品类型,用于索引.
		/// </summary>
		/// <value>
		/// The type of the item.
		/// </value>
		private ItemType itemType;
		private int attack = 0;
		private int armor = 0;
		private float drinkBlood = 0;
		private float criticalRate = 0;
		private float speed = 0;
		private float attackSpeed = 0;
		private float mpRegen = 0;
		private int hp = 0;
		private List<string> skillID;

		/// <summary>
		/// Initializes a new instance of the <see cref="Item"/> class. 
		/// </summary>
		/// <param name="attack">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <param name="armor">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <param name="drinkBlood">
		/// A <see cref="System.Single"/>
		/// </param>
		/// <param name="criticalRate">
		/// A <see cref="System.Single"/>
		/// </param>
		/// <param name="speed">
		/// A <see cref="System.Single"/>
		/// </param>
		/// <param name="attackSpeed">
		/// A <see cref="System.Single"/>
		/// </param>
		/// <param name="mpRegen">
		/// A <see cref="System.Single"/>
		/// </param>
		/// <param name="hp">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <param name="skillID">
		/// A <see cref="List<System.String>"/>
		/// </param>
		public Item(ItemType itemType, int attack, int armor, float drinkBlood, float criticalRate, float speed, float attackSpeed, float mpRegen, int hp, List<string> skillID)
		{
				// The skill list is kept by reference, so later changes to the caller's list show
				// up here.
				this.itemType = itemType;
				this.attack = attack;
				this.armor = armor;
				this.drinkBlood = drinkBlood;
				this.criticalRate = criticalRate;
				this.speed = speed;
				this.attackSpeed = attackSpeed;
				this.mpRegen = mpRegen;
				this.hp = hp;
				this.skillID = skillID;
		}

		/// <summary>
		/// Gets the type of the item.
		/// </summary>
		/// <value>
		/// The type of the item.
		/// </value>
		public ItemType ItemType {
				get {
						return this.itemType;
				}
		}

		public int Attack {
				get{
						return attack;
				}
		}

		public int Armor {
				get{
						return armor;
				}
		}

		public float DrinkBlood {
				get{
						return drinkBlood;
				}
		}

		public float CiticalRate {
				get{
						return criticalRate;
				}	
		}

		public float Speed {
				get{
						return speed;
				}
		}

		public float AttackSpeed {
				get{
						return attackSpeed;
				}
		}

		public float MpRegen {
				get{
						return mpRegen;
				}
		}

		public int Hp {
				get{
						return hp;
				}
		}

		public List<string> SkillID {
				get{
						return skillID;
				}	
		}
	
	/// <summary>
	/// These Base...Mod methods return the item's own value and ignore origin, except speed, dodge
	/// and drink blood, which use origin.
	/// </summary>
	public float BaseAttPowerMod (float origin)
	{
		return attack;
	}
	
	public float BaseArmorMod (float origin)
	{
		return armor;
	}
	
	public float BaseMaxHpMod (float origin)
	{
		return hp;
	}
	
	/// <summary>
	/// Items add nothing to max MP.
	/// </summary>
	public float BaseMaxMpMod (float origin)
	{
		return 0;
	}
	
	public float BaseMpRegenMod (float origin)
	{
		return mpRegen;
	}
	
	/// <summary>
	/// Dodge passes through unchanged; items carry no dodge value.
	/// </summary>
	public float BaseDogeRateMod (float origin)
	{
		return origin;
	}
	
	public float BaseAttSpeedMod (float origin)
	{
		return attackSpeed;
	}
	
	/// <summary>
	/// Speed is a multiplier: origin 200 with speed 1.5 gives 300, and a speed of 0 gives 0.
	/// </summary>
	public float BaseSpeedMod (float origin)
	{
		return origin * speed;
	}
	
	public float BaseCriticalRateMod (float origin)
	{
		return criticalRate;
	}
	
	/// <summary>
	/// Drink blood adds to origin: 0.1 with drinkBlood 0.05 gives 0.15.
	/// </summary>
	public float DrinkBloodMod (float origin)
	{
		return origin + drinkBlood;
	}
}
