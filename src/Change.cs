/*
 * Splash scene: the logo bounces down and the panel fades to white over 3 s, then after 4 s the
 * Start scene loads asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class Change : MonoBehaviour {
    public GameObject logo;
    public Image panel;
	
	void Start () {
        logo.transform.DOLocalMoveY(0.01f, 3f).SetEase(Ease.OutBounce);
        panel.DOColor(Color.white, 3f).SetEase(Ease.Linear);
        StartCoroutine(LoadStart());
    }

    IEnumerator LoadStart() {
        yield return new WaitForSeconds(4f);
        SceneManager.LoadSceneAsync("Start");
    }
}
