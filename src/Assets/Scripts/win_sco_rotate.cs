using UnityEngine;

public class win_sco_rotate : MonoBehaviour {
	
	public float zSpeed ;
	// Update is called once per frame
	void Update () {
		
		// Multiplying by deltaTime makes zSpeed degrees per second, independent of frame rate.
		gameObject.transform.eulerAngles += new Vector3(0,0,zSpeed) * Time.deltaTime;
		
	}
	
}
