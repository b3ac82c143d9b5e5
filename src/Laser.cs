/*
 * A pooled projectile pushed forward by Speed until it is Range away from startPos, after which it
 * coasts. Hitting a Ship-tagged object subtracts Damage from the player, spawns a pooled explosion
 * and returns the laser to the pool. The explosion is returned two seconds later.
 */
using UnityEngine;

public class Laser : BulletScr {

	private GameObject FX;

	private void OnEnable()
	{
		AudioManager.Instance.PlayEffectAudio("shiningI");
	}

	private void FixedUpdate()
	{
		if (Vector3.Distance(transform.position, startPos) < Range)
		{
			rig.AddForce(transform.forward * Speed, ForceMode.Force);
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other.transform.tag == "Ship")
		{
			PlayerMessageScr.Instance.CurHP -= Damage;
			GameObject prefab = Resources.Load("FX/Explosion_08") as GameObject;
			FX = ObjectPoolScr.Instance.Get(prefab, transform.position, transform.rotation);

			rig.isKinematic = true;
			ObjectPoolScr.Instance.Save(gameObject);//放回对象池
			Invoke("SaveFx", 2);
		}
	}

	/// <summary>
	/// 把特效放回对象池
	/// </summary>
	private void SaveFx()
	{
		if(FX != null)
		{
			ObjectPoolScr.Instance.Save(FX);
		}
	}
}
