using UnityEngine;

/// <summary>
/// Base of the tower bullets: CannonBase sets the four values when it fires, and the bullet keeps
/// its body and the point it was fired from.
/// </summary>
public class BulletScr : MonoBehaviour {
    public float Speed;
    public float Damage;
    public float Range;
    public float Recover;
    protected Rigidbody rig;
    protected Vector3 startPos;

    public virtual void Start()
    {
        rig = GetComponent<Rigidbody>();
        startPos = transform.position;
    }
}
