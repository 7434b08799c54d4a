/*
 * Plays named audio clips through a pool of AudioSource children on an emitter object. Init loads
 * every AudioClip under a Resources path into a static name-to-clip table, once until Clear is
 * called. SetupEmitter creates the child sources. PlaySoundInGameObject then picks a child and
 * plays the clip on it. Child names carry each slot's kind and priority: "SG" plus a number for
 * effects, "SGBGM" plus a number for music. The selection code both reads and rewrites these
 * names, so they are the state shared between calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AudioManager
{
	private static Hashtable	clipHash = new Hashtable();
	private static bool	isInit = false;


	public static void Init(string path)
	{
		if (isInit)
		{
			return;		
		}
		LoadResouces(path);
		isInit = true;
	}

	public static void Clear()
	{
		if (!isInit)
			return;
		clipHash.Clear();
		isInit = false;
	}

	public static void LoadResouces(string path)
	{
		Object[] audioClips = Resources.LoadAll(path, typeof(AudioClip));
		
		for (int i = 0; i < audioClips.Length; i++)
		{
			// Hashtable.Add throws on a key already present, so two clips with the same name, or a
			// second load without Clear, fail here.
			clipHash.Add(audioClips[i].name, audioClips[i]);
		}
	}
	
	public static void SetupEmitter(GameObject emitter, float volume, int SGOnum = 4)
	{
		for (int i = 0; i < SGOnum; i++)
		{
			GameObject	childGO = new GameObject();
			childGO.transform.parent = emitter.transform;
			childGO.transform.localPosition = new Vector3(0,0,0);
			// Every child is named "SG0" whatever i is, which makes it an effect slot at priority
			// 0.
			childGO.name = "SG" + 0;
			AudioSource	source = childGO.AddComponent<AudioSource>();
			source.volume = volume;
			source.playOnAwake = false;
			source.dopplerLevel = 0;
			source.rolloffMode = AudioRolloffMode.Custom;
			source.maxDistance = 1500f;
		}
	}
	
	public static bool HasSound(string clipName)
	{
		return clipHash.Contains(clipName);
	}

	public static bool PlaySoundInGameObject(string[] clipName, GameObject emitter, int type = 0, int priority = 0, bool loop = false)
	{
		bool	hasPlayed = false;
		foreach (string str in clipName)
		{
			// Once one name has played, the || short-circuits and the remaining names are not
			// tried, so the first clip that plays wins.
			hasPlayed = hasPlayed || PlaySoundInGameObject(str, emitter, type, priority, loop);
		}
		return hasPlayed;
	}

	public static bool PlaySoundInGameObject(string clipName, GameObject emitter, int type = 0, int priority = 0, bool loop = false)
	{
		if (clipHash[clipName] == null)
		{
			return false;
		}
/*      播放策略
 * 		没有播放中的 SG 的时候，用空闲 SG。
 * 		当没有空闲 SG 的时候，用 既有重叠播放声音，又有优先级高的 SG 播放顶掉优先级低的 SG,不然就等待... ...
 * 		也就是说必须尽量保证有空闲 SG 可用
 * */
		AudioSource	pSG = null;
		List<AudioSource>	alSG = new List<AudioSource>();
		List<AudioSource>	alEmptySG = new List<AudioSource>();

		if (type == 0)
		{
			//遍历该 Gameobject 下面的所有 audiosource。 确认是空闲的 SG 还是播放中的 SG
			foreach (AudioSource sg in emitter.GetComponentsInChildren<AudioSource>())
			{
				// Only SG-named children count. Playing music sources are left alone, but an idle
				// SGBGM child goes into the free list like any effect slot.
				if (sg.gameObject.name.Substring(0,2) != "SG" || (sg.isPlaying && sg.gameObject.name.StartsWith("SGBGM")))
					continue;
				if (sg.isPlaying)
				{
					alSG.Add(sg);
				}
				else
				{
					alEmptySG.Add(sg);
				}
			}

			foreach (AudioSource sg in alSG)
			{
				if (sg.clip != null && sg.clip.name == clipName)
				{
					pSG = sg;
					break;
				}
			}

			//取第一个空闲 SG
			if (pSG == null)
			{
				if (alEmptySG.Count != 0)
				{
					pSG = alEmptySG[0];
				}
			}

			//取优先级区间内 优先级最低的那个
			if (pSG == null)
			{
				foreach (AudioSource sg in alSG)
				{
					if (sg.clip != null)
					{
						// The digits after "SG" are the priority stamped at the last play. The
						// first playing slot with a lower number than the request is taken over.
						if (int.Parse(sg.gameObject.name.Substring(2)) < priority)
						{
							pSG = sg;
							break;
						}
					}
				}
			}

			//只好取优先级最高的来重播了
			if (pSG == null)
			{
				// As a last resort, an equal-priority slot is replaced, so a request never
				// displaces a higher-priority sound. If none matches, nothing plays and false is
				// returned.
				foreach (AudioSource sg in alSG)
				{
					if (sg.clip != null)
					{
						if (int.Parse(sg.gameObject.name.Substring(2)) == priority)
						{
							pSG = sg;
							break;
						}
					}
				}
			}

			if (pSG != null)
			{
				pSG.loop = loop;
				pSG.gameObject.name = "SG" + priority;
				pSG.Stop();
				pSG.clip = (AudioClip)(clipHash[clipName]);
				pSG.volume = 1f;
				pSG.dopplerLevel = 0;
				pSG.rolloffMode = AudioRolloffMode.Custom;
				pSG.maxDistance = 1500f;
				pSG.Play();
			}
		}
		if (type == 1)
		{
			// Music reuses the first SG child already named SGBGM that has a clip; otherwise pSG
			// ends as the last SG child seen. With four fresh SG0 children, the first call takes
			// the fourth and renames it SGBGM0.
			foreach (AudioSource sg in emitter.GetComponentsInChildren<AudioSource>())
			{
				if (sg.gameObject.name.Substring(0,2) != "SG")
					continue;
				if (sg.clip != null)
				{
					if (sg.gameObject.name.Length > 5 && sg.gameObject.name.Substring(0, 5) == "SGBGM")
					{
						pSG = sg;
						break;					
					}
				}
				pSG = sg;
			}

			if (pSG != null)
			{
				pSG.loop = loop;
				pSG.gameObject.name = "SGBGM" + priority;
				pSG.Stop();
				pSG.clip = (AudioClip)(clipHash[clipName]);
				pSG.volume = 1f;
				pSG.dopplerLevel = 0;
				pSG.rolloffMode = AudioRolloffMode.Custom;
				pSG.maxDistance = 1500f;
				pSG.Play();
			}
		}


		return pSG != null;
	}


}
