/*
 * Keeps inactive GameObjects in lists keyed by name so they can be reused instead of instantiated
 * again. Get takes the first stored object under the prefab's clone name, or instantiates one,
 * then places and activates it. Save files an object under its current name and deactivates it.
 * The two meet only while the object keeps the name Unity gave its clone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPoolScr
{
	private static ObjectPoolScr instance;
	/// <summary>
	/// Creates the single shared pool lazily on first access.
	/// </summary>
	public static ObjectPoolScr Instance {
		get {
			if (instance == null)
				instance = new ObjectPoolScr ();
			return instance;
		}
	}

	Dictionary<string,ArrayList> poolList = new Dictionary<string, ArrayList> ();

	public GameObject Get(Object prefabs,Vector3 position,Quaternion rotation){
		GameObject obj;
		// A prefab named "Bullet" gives the key "Bullet(Clone)", matching the name Unity gives
		// instantiated copies.
		string key = prefabs.name + "(Clone)";
 
		if (poolList.Count > 0 && poolList.ContainsKey (key) && poolList [key].Count > 0) {
			obj = poolList [key] [0] as GameObject;
			//使用刪除機制
			poolList [key].RemoveAt (0);
			// A stored object destroyed since it was saved compares equal to null under Unity's
			// check, so a fresh instance replaces it.
			if (obj == null)
				obj = Object.Instantiate (prefabs, position, rotation) as GameObject;

		} else
			obj = Object.Instantiate (prefabs, position, rotation) as GameObject;

		obj.transform.rotation = rotation;
		obj.transform.position = position;
		obj.SetActive (true);

		return obj;
	}

	public void Save(GameObject obj){
		//取得物件名稱
		string key = obj.name;
 
		if (poolList.ContainsKey (key))
			//加入清單
			poolList [key].Add (obj);
		else {
			poolList [key] = new ArrayList ();
			poolList [key].Add (obj);    
		}

		obj.SetActive (false);
	}

	private float delay;
	public void Save(GameObject obj ,float delayTime){
	
		for (int i = 0; i <= delayTime * 60; i++)
			delay += Time.deltaTime;
		
		if (delay >= delayTime) {
			//取得物件名稱
			string key = obj.name;
			if (poolList.ContainsKey (key))
				//加入清單
				poolList [key].Add (obj);
			else {
				poolList [key] = new ArrayList ();
				poolList [key].Add (obj);    
			}

			obj.SetActive (false);
			delay = 0;
		}
	}
}
