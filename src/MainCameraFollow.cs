/*
 * In-game camera that eases toward a fixed offset from the CameraTarget object, turns to face it,
 * takes the skybox for the current level, and enables the underwater effect once player HP reaches
 * zero.
 */
using UnityEngine;

public class MainCameraFollow : MonoBehaviour {
    public Material[] skyMat;
    Transform target;
    Vector3 offset = new Vector3(-300f, 180f, -150f);
    Vector3 pos;
    public float speed = 2;

    void Start () {
        target = GameObject.FindGameObjectWithTag("CameraTarget").transform;
        // GameLevel counts from 1, so level 1 picks skyMat[0].
        transform.GetComponent<Skybox>().material = skyMat[StaticDefine.GameLevel-1];
    }
	
	void Update () {
        pos = target.position + offset;
        transform.position = Vector3.Lerp(transform.position, pos, speed * Time.deltaTime);

        Quaternion newRotation = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, speed * Time.deltaTime);

        if (PlayerMessageScr.Instance.CurHP <= 0) {
            GetComponent<UnderWaterPostEffect>().enabled = true;
        }
    }
}
