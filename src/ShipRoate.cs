/*
 * Each time it is enabled, resets rotation. After one second it starts spinning about the y-axis
 * at 6 degrees per second.
 */
using UnityEngine;

/// <summary>
/// 游戏对象自转
/// </summary>
public class ShipRoate : MonoBehaviour {

    private float time;
    private void OnEnable()
    {
        time = 0;
        transform.rotation = Quaternion.identity;
    }
    void Update()
    {
        time += Time.deltaTime;
        if(time > 1)
        {
            transform.Rotate(new Vector3(0, 6, 0)*Time.deltaTime);
        }
    }
}
