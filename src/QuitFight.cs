/*
 * A confirm page for leaving a battle. The quit button loads the Main scene, and the cancel button
 * only hides this page so play continues. FightUiManager.QuitGame is what shows the page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 退出游戏界面
/// </summary>
public class QuitFight : MonoBehaviour {

    public Button quitBtn;
    public Button cancleBtn;
	void Start()
    {
        quitBtn.onClick.AddListener(() =>
        {
            QuitFightScene();
        });

        cancleBtn.onClick.AddListener(() =>
        {
            CanclePage();
        });
    }

    /// <summary>
    /// 退出游戏界面
    /// </summary>
    private void QuitFightScene()
    {
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// 取消退出游戏界面
    /// </summary>
    private void CanclePage()
    {
        gameObject.SetActive(false);
    }
}
