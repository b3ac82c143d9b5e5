/*
 * Loads the Fight scene in the background and shows the progress on a slider and a text.
 * Activation is held back, so the reported progress stops at 0.9. The bar then runs on to 100 %
 * before the scene is allowed to switch.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TransitionalScene : MonoBehaviour
{
    public Slider slider;
    public Text text;

    private AsyncOperation operation;
    private bool load_switch;
    int targetProgress = 0;
    int shownProgress = 0;

    void Start()
    {
        load_switch = false;
        StartScene("Fight");

    }

    public void StartScene(string SceneName)
    {
        load_switch = true;
        // The coroutine is started by its method name, so this string must match the LoadScene
        // method.
        StartCoroutine("LoadScene", SceneName);
    }

    IEnumerator LoadScene(string SceneName)
    {
        operation = SceneManager.LoadSceneAsync(SceneName);
        if (load_switch)
        {
            //等于false则为获的读取资源进度          
            operation.allowSceneActivation = false;
            //获得真正的加载进度
            while (operation.progress < 0.9f)
            {
                //进度转换为读取的资源的百分比形式
                targetProgress = (int)(operation.progress * 100);
                // The shown value climbs one point per frame to catch up, so progress 0.45 gives a
                // target of 45, reached 45 frames after starting from 0.
                while (shownProgress < targetProgress)
                {
                    shownProgress += 1;
                    //导入进度给Slider组件
                    slider.value = shownProgress * 0.01f;
                    //导入进度给文本框
                    text.text = shownProgress + " %";
                    //协程等待
                    yield return new WaitForEndOfFrame();


                }
                // This waits a frame even when there is nothing to catch up, so the outer loop
                // never spins without yielding.
                yield return new WaitForEndOfFrame();
            }

            //当进度大于0.9f时：

            //正确的加载进度
            targetProgress = 100;
            //用while循环，当shownProgress的值小于100时
            while (shownProgress < targetProgress)
            {
                //shownProgress的值+1
                shownProgress += 1;
                //导入进度给Slider组件
                slider.value = shownProgress * 0.01f;
                //导入进度给文本框
                text.text = shownProgress + " %";
                //协程等待
                yield return new WaitForEndOfFrame();
            }
            //允许场景切换
            operation.allowSceneActivation = true;

        }
    }
}
