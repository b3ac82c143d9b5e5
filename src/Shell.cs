/*
 * A pooled shell pushed forward by Speed each physics step, with a constant upward force of 9. Any
 * collision spawns an explosion and returns the shell to the pool, but only a Ship-tagged hit
 * costs the player Damage. The explosion is returned to the pool two seconds later.
 */
using UnityEngine;

public class Shell : BulletScr {

    private GameObject FX;
	
	private void OnEnable()
	{
		AudioManager.Instance.PlayEffectAudio("tankI");
	}
	private void FixedUpdate()
    {
        rig.AddForce(Vector3.up * 9);
        rig.AddForce(transform.forward * Speed, ForceMode.Force);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.transform.tag == "Ship")
        {
            PlayerMessageScr.Instance.CurHP -= Damage;          
        }
        
        GameObject prefab = Resources.Load("FX/Explosion_08") as GameObject;
        FX = ObjectPoolScr.Instance.Get(prefab, transform.position, transform.rotation);

        rig.isKinematic = true;
        ObjectPoolScr.Instance.Save(gameObject);//放回对象池
        Invoke("SaveFx", 2);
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
