/*
 * Pre-creates pooledAmount inactive copies of pooledObject in Start and hands out the first one
 * that is inactive in the hierarchy. A handed-out object counts as taken only while it is active,
 * so callers return it by deactivating it. When every object is taken, the pool grows by one if
 * willGrow is set, and otherwise returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooler : MonoBehaviour {

	public int pooledAmount = 20;
	public GameObject pooledObject;
	public List<GameObject> pooledObjects;
	public bool willGrow = true;

	void Start () {
		pooledObjects = new List<GameObject>();
		for(int i = 0; i < pooledAmount; i++){
			GameObject obj = Instantiate(pooledObject) as GameObject;
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}

	void OnDestroy(){
		for(int i = 0; i < pooledObjects.Count; i++){
			Destroy(pooledObjects[i].gameObject);
		}
	}

	public GameObject GetPolledObject() {
		for(int i = 0; i < pooledObjects.Count; i++){
			// activeInHierarchy is also false under an inactive parent, so such objects count as
			// free.
			if(!pooledObjects[i].activeInHierarchy){
				return pooledObjects[i];
			}
		}

		if(willGrow){
			// The new copy keeps the prefab's active state and is returned without being
			// deactivated.
			GameObject obj = Instantiate(pooledObject) as GameObject;
			pooledObjects.Add(obj);
			return obj;
		}

		return null;
	}
}
