/*
 * Dragging this button moves it with the pointer, and releasing it fires a missile from 65 units
 * above the ship toward the pointer's raycast hit, restarts the missile cooldown and hides the
 * button.
 */
using UnityEngine;

public class CreatMissleScr : MonoBehaviour {
    /// <summary>
    /// Static, and each missile steers toward it every physics step, so a new launch also retargets
    /// missiles already in flight.
    /// </summary>
    public static Vector3 target;
	Transform ship;
	void Start () {
		ship = GameObject.FindWithTag("Ship").transform;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnPointDrag() {
		transform.position = Input.mousePosition;
	}

	public void OnPointExit() {
		Ray ray = Camera.main.ScreenPointToRay(transform.position);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 2000f))
		{
			target = hit.point;
		}
		GameObject prefab = Resources.Load("Missile/Missile") as GameObject;
		Instantiate(prefab, ship.position + Vector3.up * 65, Quaternion.LookRotation(target - ship.position - Vector3.up * 65, Vector3.up * 20));
		PlayerMessageScr.Instance.CurCD_missile = PlayerMessageScr.Instance.mMissileCD;
		gameObject.SetActive(false);
	}
}
