/// <summary>
/// Simple example of a simple game object pool implementation
/// </summary>
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// all holds every clone this pool created and available holds the inactive ones, so active count =
/// all.Count - available.Count.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    private GameObject prefab;
    private Stack available;
    private ArrayList all;
	
	public int oldNum;

    private GameObject parent;

    /// <summary>
    /// Create new dynamic game object pool
    /// </summary>
    /// <param name="prefab">The prefab which is being cloned for this pool</param>
    /// <param name="initialCapacity">Initial amount of objects that can be held by this pool.  Pool will expand if more are required.  Optional - method will use defaults if ignored</param>
    public void gameObjectPoolInit(GameObject prefab, int initialCapacity)
    {
        this.prefab = prefab;

        if (initialCapacity > 0)
        {
            available = new Stack(initialCapacity);
            all = new ArrayList(initialCapacity);
        }
        else
        {// Defaults ...
            available = new Stack();
            all = new ArrayList();
        }
		oldNum = initialCapacity;
	}

    /// <summary>
    /// Clone pool by generating new game objects and adding to pool
    /// </summary>
    /// <param name="newInitialCapacity">Amount of new objects to be added to pool</param>
    public void gameObjectPoolUpdate(int newInitialCapacity, bool setActiveRecursively)
    {
		// This is the difference from the last recorded size. For example, oldNum 5 and
		// newInitialCapacity 8 create 3 inactive clones, and oldNum becomes 8.
		int sizeChange = newInitialCapacity - oldNum;
		if (sizeChange > 0) 
		{
			all.Capacity += sizeChange;
			for (int i = 0; i < sizeChange; i++)
			{
				GameObject clone = Instantiate(prefab) as GameObject;
				all.Add(clone);
				available.Push(clone);
				// parent is only assigned in PrePopulate, so that must have run before this.
				clone.transform.parent = parent.transform;
				clone.SetActive(false);
				

			}
		}
		else
		if (sizeChange < 0) 
		{
			for (int i = 0; i < sizeChange; i++)
			{
				GameObject activeGO = all[i] as GameObject;
				Spawn(activeGO);
				all.Remove(activeGO);
				
			}
		}
		
		oldNum = oldNum + sizeChange;
	}

    /// <summary>
    /// Adds newInitialCapacity clones unconditionally, unlike gameObjectPoolUpdate, which adds only
    /// the difference.
    /// </summary>
    public void gameObjectPoolAdd(int newInitialCapacity, bool setActiveRecursively)
    {
        all.Capacity += newInitialCapacity;
        for (int i = 0; i < newInitialCapacity; i++)
        {
            GameObject clone = Instantiate(prefab) as GameObject;
            all.Add(clone);
            available.Push(clone);
            clone.transform.parent = parent.transform;
            clone.SetActive(false);
        }
		oldNum = oldNum + newInitialCapacity;
    }

    /// <summary>
    /// Create / retrieve a game object clone
    /// </summary>
    /// <returns>Game object taken from stack of available game objects</returns>
    public GameObject Spawn(GameObject parent)
    {
        GameObject clone;

        // An empty pool grows by one. The new clone goes into all so it can be unspawned later,
        // and it is not pushed onto available.
        if (available.Count == 0)
        {
            // Pool ran out of objects, they are all checked out!
            clone = Instantiate(prefab) as GameObject;
            all.Add(clone);
        }
        else
        {
            clone = available.Pop() as GameObject;
            clone.SetActive(true);
        }

        clone.transform.parent = parent.transform;

        return clone;
    }

    /// <summary>
    /// Return game object to the pool
    /// </summary>
    /// <param name="obj">To be returned to the pool</param>
    /// <returns>True if successfully returned to pool</returns>
    public bool Unspawn(GameObject obj)
    {
        // The Contains check stops one object being pushed twice, which would let two Spawn calls
        // hand it out. It scans the whole stack.
        if (!available.Contains(obj))
        {
            // Game objects need not be explicitly destroyed.  A good clean up strategy required
            // in cases where object is cloned but not subsequently unspawned when its lifetime
            // should elapse or the game state / level changes.
            available.Push(obj);
            obj.SetActive(false);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Generate new pool of game objects
    /// </summary>
    /// <param name="count">Number of objects in new pool</param>
    /// <param name="parent">Transform parent of new pool</param>
    public void PrePopulate(int count, GameObject parent)
    {
        this.parent=parent;
        // Two loops are needed. All spawns come first so each one finds the stack empty and
        // creates a new clone. Unspawning inside the first loop would make the next Spawn pop the
        // same object, and only one clone would exist.
        GameObject[] tempArray = new GameObject[count];

        for (int i = 0; i < count; i++)
        {
            tempArray[i] = Spawn(parent);
            tempArray[i].SetActive(false); // no need for enabled portion of OnEnable method call
        }

        for (int i = 0; i < count; i++)
        {
            Unspawn(tempArray[i]);
        }
    }

    /// <summary>
    /// Return all active game objects
    /// </summary>
    public void UnspawnAll()
    {
        // Only active objects are returned; inactive ones are taken to be in available already.
        for (int i = 0; i < all.Count; i++)
        {
            GameObject activeGO = all[i] as GameObject;

            if (activeGO.activeSelf)
            {
                Unspawn(activeGO);
            }
        }
    }

    /// <summary>
    /// Destroy all game objects
    /// </summary>
    public void DestroyAll()
    {
        // destroy all instances and clear all internal arrays/lists
        for (int i = 0; i < all.Count; i++)
        {
            GameObject obj = all[i] as GameObject;
            // Destroy takes effect at the end of the frame, while the lists are emptied
            // immediately.
            UnityEngine.Object.Destroy(obj);
        }

       
        available.Clear();
        all.Clear();
    }

    /// <summary>
    /// Clear pool
    /// </summary>
    public void Clear()
    {
        // Actives are returned first, then every object is forgotten without being destroyed, so
        // they stay in the scene inactive.
        UnspawnAll();
        available.Clear();
        all.Clear();

    }

    /// <summary>
    /// Get the number of active game objects
    /// </summary>
    /// <returns>The number of active game objects</returns>
    public int GetActiveCount()
    {
        return all.Count - available.Count;
    }

    /// <summary>
    /// Get the number of game objects available for use (e.g. without repopulating the pool)
    /// </summary>
    /// <returns>Number of available game objects</returns>
    public int GetAvailableCount()
    {
        return available.Count;
    }

    public GameObject GetPrefab()
    {
        return prefab;
    }
}
