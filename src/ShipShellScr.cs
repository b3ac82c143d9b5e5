/*
 * Drives a pooled shell. On enable it starts a 5 s timer that returns it to the pool, and each
 * physics step applies either thrust or a downward force. On any collision it damages a tower,
 * spawns a pooled explosion and returns itself to the pool. Awake runs before the first OnEnable,
 * so the Rigidbody and stats are set before they are used.
 */
using UnityEngine;

public class ShipShellScr : MonoBehaviour {
    private float speed;
    private float damage;
    private Rigidbody rig;
    private GameObject FX;
    private Transform startPos;

    private void OnEnable()
    {
        transform.position = startPos.position;
        if (GetComponent<Rigidbody>() != null)
        {
            rig.isKinematic = false;
        }
        Invoke("SaveShell", 5);
        Destroy(gameObject, 10);
        AudioManager.Instance.PlayEffectAudio("tankI");

    }
    
    private void Awake()
    {
        startPos = transform;
        // Speed and damage are read once per object, so a reused shell keeps the values from its
        // first creation.
        speed = PlayerMessageScr.Instance.mAttackSpeed;
        damage = PlayerMessageScr.Instance.mAttackValue;
        rig = GetComponent<Rigidbody>();
        
    }
    
    private void FixedUpdate()
    {
        
        if (Vector3.Distance(transform.position, startPos.position) < 5)
        {
            rig.AddForce(Vector3.up * 5);
            rig.AddForce(transform.forward * speed, ForceMode.Force);
        }
        else
        {
            // Past 5 units from startPos, the shell only gets a constant downward push.
            rig.AddForce(Vector3.down * 20);
        }
       

    }



    private void OnCollisionEnter(Collision other)
    {
        name = other.transform.name;
        if(other.transform.tag=="Tower")
        {
            other.transform.GetComponent<CannonBase>().CurHp -= damage;
        }
        GameObject prefab = Resources.Load("FX/Explosion_08") as GameObject;
        FX = ObjectPoolScr.Instance.Get(prefab, transform.position, transform.rotation);
        rig.isKinematic = true;
        // The pending return-to-pool timer is dropped, so it cannot pull back the shell's next use.
        CancelInvoke("SaveShell");
        ObjectPoolScr.Instance.Save(gameObject);
        Invoke("SaveFx", 2);

    }

    private void SaveFx()
    {
        ObjectPoolScr.Instance.Save(FX);
    }

    private void SaveShell()
    {
        rig.isKinematic = true;
        ObjectPoolScr.Instance.Save(gameObject);
    }

}
