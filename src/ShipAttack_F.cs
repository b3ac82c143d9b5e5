/*
 * A front-facing form of ShipAttack. It turns toward a tower in range instead of away from it. It
 * fires from 20 units ahead of the object without flipping the shell, because its forward
 * direction already points at the target.
 */
using UnityEngine;

public class ShipAttack_F : ShipAttack
{
    public override void OnTriggerStay(Collider other)
    {
        if (other.tag == "Tower")
        {
            target = other.transform;
            if (transform.rotation.y >= -120)
            {
                if (transform.rotation.y <= 120)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), Time.deltaTime);
                }
            }
        }
    }

    public override void ToFire()
    {
        GameObject prefab = Resources.Load("Missile/" + missleName) as GameObject;
        GameObject obj = ObjectPoolScr.Instance.Get(prefab, transform.position + transform.forward * 20+transform.up*5, transform.rotation);
        GameObject fx = Resources.Load("FX/Smoke_01") as GameObject;
        GameObject smoke = Instantiate(fx, obj.transform.position, obj.transform.rotation);
        Destroy(smoke, 2);

    }
}
