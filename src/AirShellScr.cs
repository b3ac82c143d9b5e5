/*
 * A falling air-strike shell that pushes itself forward, expires after 15 s, and on first contact
 * damages nearby towers, spawns explosion and fire effects, and removes itself.
 */
using UnityEngine;

public class AirShellScr : MonoBehaviour {

	private float damage;
	GameObject FX;
	Collider[] col;
	GameObject[] target;

	void Awake () {
		damage = PlayerMessageScr.Instance.mAirplaneValue;
		target = GameObject.FindGameObjectsWithTag("Tower");
		GetComponent<Rigidbody>().AddForce(transform.forward * 50);

		Destroy(gameObject, 15);
	}

	void OnCollisionEnter (Collision other) {
		// Layer mask 1 << 18 selects only layer 18, and each collider found within 10 units must
		// carry a CannonBase.
		col = Physics.OverlapSphere(transform.position, 10f, 1 << 18);
			for (int i = 0; i < col.Length; i++)
			{
				col[i].transform.GetComponent<CannonBase>().CurHp -= damage;
			}
		GameObject prefab = Resources.Load("FX/Explosion_08") as GameObject;
		FX = ObjectPoolScr.Instance.Get(prefab, transform.position, transform.rotation);
		GameObject fx = Instantiate(Resources.Load("FX/Fire_04"), transform.position, transform.rotation) as GameObject;

       if (target.Length > 0 && target[0] != null) {
			transform.LookAt(target[0].transform);
       }

      Destroy(gameObject);
      Destroy(FX, 2f);
      Destroy(fx, 5f);
	}
}
