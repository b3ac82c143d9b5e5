/*
 * Aims and fires at towers inside a trigger sphere. Start sizes the sphere from the player's
 * attack range and records the spawn rotation. While a tower stays inside, the object turns
 * gradually, and when the tower leaves the rotation is restored. In this version the object turns
 * its back to the tower, and ToFire launches the shell from behind it, flipped 180 degrees, so the
 * shell heads toward the tower.
 */
using UnityEngine;

public class ShipAttack : MonoBehaviour {
    protected Transform target;
    protected Quaternion startDir;
    protected float timeTemp;
    protected float intervalTime = 20;
    protected string missleName = "ShipShell";
    protected float attackRange = PlayerMessageScr.Instance.mAttackRange;
    private float shipScale = 200;
   

    void Start()
    {
        startDir = transform.rotation;
        if(GetComponent<SphereCollider>()==null)
        {
            gameObject.AddComponent<SphereCollider>();
        }
        GetComponent<SphereCollider>().isTrigger = true;
        // The radius is in local units, so an attack range of 600 gives 600 / 200 / 1.5 = 2 before
        // the object's scale applies.
        GetComponent<SphereCollider>().radius = attackRange/(shipScale)/1.5f;
        
    }
  
   public virtual void OnTriggerStay(Collider other)
    {
        if (other.tag == "Tower")
        {
            target = other.transform;
            if (transform.rotation.y >= -120)
            {
                if (transform.rotation.y <= 120)
                {
                    // Slerping by Time.deltaTime covers only a fraction of the turn per step, so
                    // the aim changes gradually.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(-target.position + transform.position), Time.deltaTime);
                }
            }
        }
    }
    public void OnTriggerExit(Collider other)
    {
        // A tower leaving the range snaps the ship back to its spawn rotation.
        if (other.tag == "Tower")
            transform.rotation = startDir;
    }

    public virtual void ToFire()
    {
        GameObject prefab = Resources.Load("Missile/" + missleName) as GameObject;
        GameObject obj = ObjectPoolScr.Instance.Get(prefab, transform.position-transform.forward*20+transform.up*5, transform.rotation);
        obj.transform.Rotate(new Vector3(0, 180, 0));
        GameObject fx = Resources.Load("FX/Smoke_01") as GameObject;
        GameObject smoke = Instantiate(fx, obj.transform.position, obj.transform.rotation);
        Destroy(smoke, 2);

    }

}
