/*
 * Player missile that reads speed and damage at spawn, plays a fire sound and expires after 5 s;
 * each physics step it turns toward the shared target and thrusts forward with a small lift; on
 * impact it damages a Tower, spawns a pooled explosion and smoke, and hides itself.
 */
using UnityEngine;

public class MissileScr : MonoBehaviour {
	private float speed;
    private float damage;
    private Rigidbody rig;
    GameObject FX;
	void Awake () {

        speed = PlayerMessageScr.Instance.mAttackSpeed;
        damage = PlayerMessageScr.Instance.mMissleValue;
        rig = GetComponent<Rigidbody>();
        AudioManager.Instance.PlayEffectAudio("bismarckfire");
        Destroy(gameObject, 5f);
	}
	


    void FixedUpdate () {
            transform.LookAt(CreatMissleScr.target);
            rig.AddForce(Vector3.up * 9f);
            rig.AddForce(transform.forward * speed, ForceMode.Force);
	}
    

    void OnCollisionEnter(Collision other)
    {
        if (other.transform.tag == "Tower") {
            other.transform.GetComponent<CannonBase>().CurHp -= damage;
        }

        GameObject prefab = Resources.Load("FX/Explosion_08") as GameObject;
        // The pooled instance is kept in FX so SaveFx can hand that same object back to the pool.
        FX = ObjectPoolScr.Instance.Get(prefab,transform.position, transform.rotation);
        Instantiate(Resources.Load("FX/Smoke_03"), transform.position, transform.rotation);
        AudioManager.Instance.PlayEffectAudio("FarExplosionA");
        // Hidden rather than destroyed, so the invoke below still fires; the 5 s timer removes it.
        gameObject.SetActive(false);
        Invoke("SaveFx", 2f);
    }

//延迟两秒保存方法
    private void SaveFx()
    {
        ObjectPoolScr.Instance.Save(FX);
    }
}
