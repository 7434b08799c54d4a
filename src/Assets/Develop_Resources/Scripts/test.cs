/*
 * Spawns one prefab copy per frame from a coroutine until 1000 exist, and shows the running count
 * in a GUI box.
 */
using UnityEngine;
using System.Collections;

public class test : MonoBehaviour 
{
	public  int count;
	public GameObject prefab;

	void Start () {
		
		StartCoroutine(loaditem());
	
	
	}
		
	
	void OnGUI()
	{   
		GUILayout.Box("游戏对象已经加载到 ： "+count);	
	
	}
	IEnumerator loaditem()
	{
		for(int i = 0;i<1000;i++)
		{
			Instantiate(prefab);
			count=i+1;
			yield return 0;
			
			
		}
		
		
		yield return 0;
		
	
	
	}
	
	
}
