/*
 * Pool of inactive prefab copies. The constructor creates a given number of disabled instances,
 * and GetObject hands out the oldest one, activated, or instantiates a new copy when the pool is
 * empty. DestroyObjectPool disables an object and stores it again, and ClearPool destroys
 * everything stored.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PoolSystem : MonoBehaviour {
	private List<GameObject> list;
	private GameObject prefab;

	public PoolSystem(int size, GameObject prefab) {
		list = new List<GameObject>();
		this.prefab = prefab;
		for(int i = 0; i < size; i++) {
			GameObject obj = Instantiate(prefab);
			obj.SetActive(false);
			list.Add(obj);
			print(list);
		}
	}

	public GameObject GetObject() {
		print("nilai obj: ");
		if(list.Count > 0) {
			GameObject obj = list[0];
			list.RemoveAt(0);
			obj.SetActive(true);
			return obj;
		}
		// A copy made here is active and is not tracked until it is passed to DestroyObjectPool.
		return Instantiate(prefab);
	}

	public void DestroyObjectPool(GameObject obj) {
		list.Add(obj);
		obj.SetActive(false);
	}

	public void ClearPool() {
		for(int i = list.Count - 1; i >= 0; i--) {
			Destroy(list[i]);
			list.RemoveAt(i);
		}
		// After this the list is null, so any further GetObject or DestroyObjectPool call throws a
		// NullReferenceException.
		list = null;
	}

}
