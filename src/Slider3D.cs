/*
 * Copies the main camera's rotation every frame, so the health bar always faces the viewer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 使血条一直朝向摄像机
/// </summary>
public class Slider3D : MonoBehaviour {

    public Slider Hp;//3D血条

    private void Update()
    {
        transform.rotation = Camera.main.transform.rotation;
    }
}
