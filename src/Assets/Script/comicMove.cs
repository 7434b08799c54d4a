/*
 * Slides a comic panel 1280 units horizontally and plays a one-off sound for some panels when it
 * arrives. Start plays an entry sound and picks the target: a panel at positive local x moves left
 * and any other panel moves right, so x = 1280 heads to 0. Update eases toward the target and,
 * once x is within 5 units of it, plays a sound chosen by the object's name.
 */
using System.Collections.Generic;
using UnityEngine;
public class comicMove : MonoBehaviour
{
	private Vector3 newPosition;
	private bool isPlayEfAudio;
	private static Dictionary<string, int> co;
	private void Start()
	{
		AudioManager.SetupEmitter(base.gameObject, 1f, 2);
		AudioManager.PlaySoundInGameObject("snd_equit", base.gameObject, 0, 0, false);
		if (base.gameObject.transform.localPosition.x > 0f)
		{
			this.newPosition = new Vector3(base.gameObject.transform.localPosition.x - 1280f, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
		}
		else
		{
			this.newPosition = new Vector3(base.gameObject.transform.localPosition.x + 1280f, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
		}
	}
	private void Update()
	{
		base.gameObject.transform.localPosition = Vector3.Lerp(base.gameObject.transform.localPosition, this.newPosition, 10f * Time.deltaTime);
		// The flag lets this block run only once. It is set even when no name matches, so unlisted
		// panels stay silent.
		if (base.gameObject.transform.localPosition.x >= this.newPosition.x - 5f && base.gameObject.transform.localPosition.x <= this.newPosition.x + 5f && !this.isPlayEfAudio)
		{
			switch (base.gameObject.name)
			{
			case "Sprite (Part_03)":
				AudioManager.PlaySoundInGameObject("part_3", base.gameObject, 0, 0, false);
				break;
			case "Sprite (Part_06)":
				AudioManager.PlaySoundInGameObject("part_6", base.gameObject, 0, 0, false);
				break;
			case "Sprite (Part_08)":
				AudioManager.PlaySoundInGameObject("part_8", base.gameObject, 0, 0, false);
				break;
			case "Sprite (Part_09)":
				AudioManager.PlaySoundInGameObject("part_9", base.gameObject, 0, 0, false);
				break;
			case "Sprite (Part_13)":
				AudioManager.PlaySoundInGameObject("part_13", base.gameObject, 0, 0, false);
				break;
			case "Sprite (Part_14)":
				AudioManager.PlaySoundInGameObject("part_14", base.gameObject, 0, 0, false);
				break;
			}
			this.isPlayEfAudio = true;
		}
	}
}
