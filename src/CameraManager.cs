/*
 * Switches between the overhead god camera and the in-game camera: it starts in god view, moves to
 * game view when a Ship-tagged collider enters its trigger, and then lets a button toggle between
 * them.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour {
    public GameObject god;
    public GameObject game;

    bool control;
    void Start () {
        god.SetActive(true);
        game.SetActive(false);
        control = false;
    }
	
	void Update () {
       
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ship") {
            StartCoroutine(ChangeCamera());           
        }
    }

    IEnumerator ChangeCamera()
    {
        yield return 0;
        game.SetActive(true);
        god.SetActive(false);
        control = true;
        // Disabling the collider keeps later ship contacts from forcing game view again after the
        // player toggles back.
        GetComponent<Collider>().enabled = false;
    }

    public void OnClickChange()
    {
        if (control)
        {
            GodOn();
        }
        else {
            GameOn();
        }
    }

    void GodOn()
    {
        god.SetActive(true);
        game.SetActive(false);
        control = false;
    }

    void GameOn()
    {
        god.SetActive(false);
        game.SetActive(true);
        control = true;
    }
}
