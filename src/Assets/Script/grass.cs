/*
 * Scrolls a grass layer parented to the camera at twice the camera's horizontal motion, in the
 * opposite direction, and wraps it within ±1660 local units so it can tile endlessly.
 */
using UnityEngine;

public class grass : MonoBehaviour
{
	private GameObject mainCamera;
	private int lastCameraX;
	private int cameraX;
	private Transform camare;
	private void Start()
	{
		this.lastCameraX = (int)GlobalManager.playerScript.transform.position.x - 640;
		this.camare = base.gameObject.transform.parent;
	}
	private void Update()
	{
		this.cameraX = (int)this.camare.position.x;
		// Moves under 3 units build up until they pass the threshold, and jumps of 1660 or more
		// are ignored. For example, a camera move of 10 units right translates the grass 20 units
		// left.
		if (Mathf.Abs(this.cameraX - this.lastCameraX) >= 3 && Mathf.Abs(this.cameraX - this.lastCameraX) < 1660)
		{
			base.gameObject.transform.Translate((float)(-(this.cameraX - this.lastCameraX) * 2), 0f, 0f);
			this.lastCameraX = (int)this.camare.position.x;
		}
		if (base.gameObject.transform.localPosition.x < -1660f)
		{
			// Shifting by 3320 brings the layer back into range, so -1670 becomes 1650.
			base.gameObject.transform.localPosition = new Vector3(3320f + base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
		}
		if (base.gameObject.transform.localPosition.x > 1660f)
		{
			base.gameObject.transform.localPosition = new Vector3(-3320f + base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
		}
	}
}
