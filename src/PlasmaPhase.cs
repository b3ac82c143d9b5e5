/*
 * On start, adds Recover to the health of every CannonBase within Range on layer 18. The
 * projectile then drifts upward at 20 units per second.
 */
using UnityEngine;

public class PlasmaPhase : BulletScr {

	private Collider[] tower;

	public override void Start()
	{
		base.Start();
		tower = Physics.OverlapSphere(transform.position, Range, 1<<18 );

		for (int i = 0; i < tower.Length; i++) 
		{
			tower[i].transform.GetComponent<CannonBase>().CurHp += Recover; 
		}
	}
	
	private void Update()
	{
		transform.position += Vector3.up * Time.deltaTime * 20;	
	}
}
