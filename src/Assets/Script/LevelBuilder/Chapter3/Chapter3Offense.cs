/*
 * Swaps the thorns for animal traps. A trap that has gone inactive counts up its own timer; after
 * 10 seconds it is reactivated, reset, faded in and moved. A bound-move reset also reactivates
 * inactive traps and zeroes their timers.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;

public class Chapter3Offense : Chapter2Offense
{
	private List<float> trapTimers = new List<float>();
	private float timeDelay = 10;
	
	public Chapter3Offense()
	{
		
	}
   
	public override void OnAwake()
	{
		
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		for (int i=0; i<trapList.Count; i++)
		{
			if (!trapList[i].activeSelf)
			{
				trapTimers[i] += Time.deltaTime;
				
				if (trapTimers[i] > timeDelay)
				{
					trapTimers[i] = 0;
					trapList[i].SetActive(true);
					trapList[i].GetComponent<Thorn>().Reset();
					trapList[i].GetComponent<Thorn>().NeedShowUp = true;
					ResetTapPos(trapList[i]);
				}
			}
		}
	}
	
	protected override void ResetAllTraps()
	{
		base.ResetAllTraps();
		
		for (int i=0; i<trapList.Count; i++)
		{
			if (!trapList[i].activeSelf)
			{
				trapList[i].SetActive(true);
				trapTimers[i] = 0;
			}
		}
	}

	protected override void InitTraps ()
	{
		_InitTraps<Animaltrap>("prbAnimaltrap", "Animaltrap");
		
		for (int i=0; i<trapList.Count; i++)
		{
			// Adds one timer per trap, so timers stay index-aligned with trapList.
			trapTimers.Add(0);
		}
	}
}
