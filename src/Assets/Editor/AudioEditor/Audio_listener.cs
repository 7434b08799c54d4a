/*
 * Makes its GameObject an AudioManager emitter with four sources. Every fifth frame it moves the
 * object to the cached camera's x plus 640 at y 300, or to the origin if InitFOH has not cached a
 * camera.
 */
using UnityEngine;

public class Audio_listener : MonoBehaviour 
{
	GameObject	myMainCamera;

	// Use this for initialization
	public void Init () 
	{
		AudioManager.Init("SoundClips");
		AudioManager.SetupEmitter(this.gameObject, 1f);
	}

	public void InitFOH()
	{
		myMainCamera = Camera.mainCamera.gameObject;
	}

	public void bgmPlay(string clip, bool loop = true)
	{
		AudioManager.PlaySoundInGameObject(clip, this.gameObject, 1, 0, loop);
	}

	public void effectPlay(string clip, bool loop = false)
	{
		AudioManager.PlaySoundInGameObject(clip, this.gameObject, 0, 0, loop);
	}

	public void stopBGM()
	{
		// This needs an earlier bgmPlay, which is what renames a child to SGBGM0.
		this.gameObject.transform.FindChild("SGBGM0").GetComponent<AudioSource>().Stop();
	}
	

	// Update is called once per frame
	void Update () 
	{
		//存在主角的情况下， 音效bgm的位置 focus Hero。
		if (Time.frameCount % 5 == 0)
		{
			if (myMainCamera != null)
			{
				FocusOnHero();
			}
			else
			{
				//常规情况
				transform.position = Vector3.zero;
			}
		}
	}

	public void FocusOnHero()
	{
		transform.position = new Vector3 (myMainCamera.transform.position.x + 640f, 300f, 0f);
	}
}
