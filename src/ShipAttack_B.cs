/*
 * Uses the base rear-facing aim and firing unchanged.
 */
using UnityEngine;

public class ShipAttack_B : ShipAttack{

    public override void OnTriggerStay(Collider other)
    {
        base.OnTriggerStay(other);
    }

    public override void ToFire()
    {
        base.ToFire();
    }

}
