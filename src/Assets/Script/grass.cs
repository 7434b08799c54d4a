using UnityEngine;

public class grass : MonoBehaviour
{
	private GameObject mainCamera;
	private int temp1;
	private int temp2;
	private Transform camare;
	private void Start()
	{
		this.temp1 = (int)GlobalManager.playerScript.transform.position.x - 640;
		this.camare = base.gameObject.transform.parent;
	}
	private void Update()
	{
		this.temp2 = (int)this.camare.position.x;
		if (Mathf.Abs(this.temp2 - this.temp1) >= 3 && Mathf.Abs(this.temp2 - this.temp1) < 1660)
		{
			base.gameObject.transform.Translate((float)(-(this.temp2 - this.temp1) * 2), 0f, 0f);
			this.temp1 = (int)this.camare.position.x;
		}
		if (base.gameObject.transform.localPosition.x < -1660f)
		{
			base.gameObject.transform.localPosition = new Vector3(3320f + base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
		}
		if (base.gameObject.transform.localPosition.x > 1660f)
		{
			base.gameObject.transform.localPosition = new Vector3(-3320f + base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
		}
	}
}
