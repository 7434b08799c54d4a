/*
 * Spawns bone-animation effects from the shared game pool, places them at a point or under a
 * parent transform, faces them left or right and starts a clip on them; it also builds floating
 * damage or heal numbers as new label objects. Every EmitEffect overload ends in Spawn then Play,
 * with white colour and speed 1 filled in when they are left out. The pool is read lazily from
 * GlobalManager, so Init need not be called before the first effect, but GlobalManager must hold
 * the pool by then.
 */
using UnityEngine;
using SmoothMoves;

/// <summary>
/// 从对象池取出骨骼动画特效并播放，以及显示伤害/治疗数字。
/// </summary>
public static class BoneAnimEffectEmitter
{
	/// <summary>
	/// Cached pool; stays null until Init or the first Spawn runs.
	/// </summary>
	private static GamePool pool;

	public static void Init()
	{
		pool = GlobalManager.gamePoolScript;
	}

	public static GameObject EmitEffect(Vector3 pos, Size dir, string prefab, string clip, Vector3 offset)
	{
		return EmitEffect(pos, dir, prefab, clip, offset, Color.white, 1f);
	}

	public static GameObject EmitEffect(Vector3 pos, Size dir, string prefab, string clip, Vector3 offset, float speed)
	{
		return EmitEffect(pos, dir, prefab, clip, offset, Color.white, speed);
	}

	/// <summary>
	/// The effect sits at pos + offset in world space; e.g. pos (100,0,0) with offset (0,50,0) puts
	/// it at (100,50,0).
	/// </summary>
	public static GameObject EmitEffect(Vector3 pos, Size dir, string prefab, string clip, Vector3 offset, Color color, float speed)
	{
		GameObject effect = Spawn(prefab);
		effect.transform.position = pos + offset;
		return Play(effect, dir, clip, color, speed);
	}

	/// <summary>
	/// 特效跟随 parent 移动。
	/// </summary>
	public static GameObject EmitEffect(Transform parent, Size dir, string prefab, string clip, Vector3 offset)
	{
		return EmitEffect(parent, dir, prefab, clip, offset, 1f);
	}

	public static GameObject EmitEffect(Transform parent, Size dir, string prefab, string clip, Vector3 offset, float speed)
	{
		GameObject effect = Spawn(prefab);
		// Parenting comes first so the effect then moves with the parent; the next line still sets
		// a world position, so the offset is in world units.
		effect.transform.parent = parent;
		effect.transform.position = parent.position + offset;
		return Play(effect, dir, clip, Color.white, speed);
	}

	public static void EmitHitNumber(Vector3 pos, string text, Vector3 offset, float size, Color color, Color outline)
	{
		// Not pooled: each call makes a fresh object, and HitNumber destroys it after its
		// lifetime.
		GameObject number = new GameObject("HitNumber");
		number.transform.position = pos + offset;
		// Only x and y take size; z stays 1.
		number.transform.localScale = new Vector3(size, size, 1);
		UILabel label = number.AddComponent<UILabel>();
		label.text = text;
		label.color = color;
		label.effectStyle = UILabel.Effect.Outline;
		label.effectColor = outline;
		number.AddComponent<HitNumber>();
	}

	private static GameObject Spawn(string prefab)
	{
		if (pool == null)
		{
			Init();
		}
		return pool.SpawnPrefabs(prefab);
	}

	private static GameObject Play(GameObject effect, Size dir, string clip, Color color, float speed)
	{
		//朝右时绕 y 轴转 180 度
		effect.transform.eulerAngles = new Vector3(0, dir == Size.Right ? 180 : 0, 0);
		BoneAnimEffect boneAnimEffect = effect.GetComponent<BoneAnimEffect>();
		if (boneAnimEffect == null)
		{
			// The component is added only when the spawned prefab lacks one.
			boneAnimEffect = effect.AddComponent<BoneAnimEffect>();
		}
		// Hands over the pool and the first BoneAnimation found in the effect's hierarchy.
		boneAnimEffect.Play(pool, effect.GetComponentInChildren<BoneAnimation>(), clip, speed, color);
		return effect;
	}

	/// <summary>
	/// 伤害数字：向上飘一段时间后消失。
	/// </summary>
	private class HitNumber : MonoBehaviour
	{
		private const float LifeTime = 0.8f;
		private const float RiseSpeed = 150f;
		private float timePass;

		void Update()
		{
			timePass += Time.deltaTime;
			// At 150 units per second for 0.8 s, the number rises about 120 units before it is
			// destroyed.
			transform.Translate(0, RiseSpeed * Time.deltaTime, 0);
			if (timePass >= LifeTime)
			{
				Destroy(gameObject);
			}
		}
	}
}
