/*
 * Overhead camera that, after movement each frame, sits at a fixed offset from the CameraTarget
 * object and looks at it.
 */
using UnityEngine;

public class GodCameraFollow : MonoBehaviour {
    Vector3 offset;

    [HideInInspector]
    public Transform player;

    [SerializeField]
    float Xdistance = -420f;
    [SerializeField]
    float Ydistance = 1250f;
    [SerializeField]
    float Zdistacne = -510f;
	// Use this for initialization
	void Start () {
        player = GameObject.FindWithTag("CameraTarget").transform;
        offset = transform.position;
    }
	
	void LateUpdate () {
        // Rebuilt every frame from the serialized distances, replacing the position stored in
        // Start.
        offset = new Vector3(Xdistance, Ydistance, Zdistacne);
        transform.position = player.position + offset;
        transform.LookAt(player.position);
    }
}
