/*
 * A projectile that, while any layer-17 collider is within Range, subtracts Damage from the
 * player's health once per second. Each such hit schedules the ring's own removal ten seconds
 * later.
 */
using UnityEngine;

public class EnergyRing : BulletScr {

	private float time;
	private Collider[] allInfo;

	void OnEnable()
	{
		AudioManager.Instance.PlayEffectAudio("change_virgin");
	}
	
	// Update is called once per frame
	void Update () 
	{
		Attack();
	}

	private void Attack()
	{
		allInfo = Physics.OverlapSphere(transform.position, Range, 1 << 17);
		if(allInfo!= null && allInfo.Length > 0)
		{
			time += Time.deltaTime;
			if(time > 1)
			{	
				PlayerMessageScr.Instance.CurHP -= Damage;
				Destroy(gameObject, 10);
				time = 0;
			}
		}
	}
}
