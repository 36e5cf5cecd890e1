/*
 * Leaves a short-lived trail box wherever this object's trigger leaves a Ground-tagged collider.
 * Each box pops in, waits and then shrinks away before it is destroyed, and canSpawnTrail gates
 * new spawns.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MMAnimation : MonoBehaviour {

	public GameObject trailBox;
	public bool canSpawnTrail = true;

	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.tag == "Ground" && canSpawnTrail)
		{
			Debug.Log(":)");
			// The box appears at the position of the ground object that was just left, not at this
			// object.
			GameObject currentTrailBox = Instantiate(trailBox,other.gameObject.transform.position, Quaternion.identity);
			currentTrailBox.transform.FindChild("TrailBoxChild").transform.DOScale(0.1f, 0.4f).From();
			StartCoroutine(TrailDestroy(currentTrailBox));
		}
	}

	/// <summary>
	/// The box grows in over 0.4 seconds, shrinks from 0.9 seconds and is destroyed about 1.3
	/// seconds after it spawns.
	/// </summary>
	IEnumerator TrailDestroy(GameObject currentTrailBox)
	{
		yield return new WaitForSeconds(0.9f);
		currentTrailBox.transform.FindChild("TrailBoxChild").transform.DOScale(0, 0.4f);
		yield return new WaitForSeconds(0.4f);
		Destroy(currentTrailBox);
	}
}
