/*
 * Shows frame time and FPS from a smoothed delta time. Each frame moves the average 10% toward the
 * latest delta, so 0.020 and 0.030 give 0.021.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour {

    static float milliSecond;
    static float fps;
    static int count = 0;

    void OnGUI()
    {
        if (++count > 10)
        {
            count = 0;
            milliSecond = deltaTime * 1000;
            fps = 1 / deltaTime;
        }
        string label = string.Format(" 当前每帧渲染间隔：{0:0.0} ms ({1:0.} 帧每秒)", milliSecond, fps);

        GUILayout.Label(label);
    }

    static float deltaTime = 0.0f;

    // Update is called once per frame  
    void Update()
    {

        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

    }
}
