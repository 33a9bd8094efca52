/*
 * On each LateUpdate, enables whichever "replayCam" camera is nearest the player and disables the
 * one used before. The first previous camera is the main camera.
 */
using UnityEngine;

public class ReplayCameraController : MonoBehaviour
{
	GameObject[] gos;
	private Transform playerTrans;
	private Vector3 playerPos;

	GameObject closest;
	private float distance;
	GameObject go;
	GameObject prevCam;

	void Awake ()
	{
		// The list is fixed in Awake, so it only holds cameras tagged "replayCam" by then.
		gos = GameObject.FindGameObjectsWithTag ("replayCam");
	}

	void Start ()
	{
		prevCam = Camera.main.gameObject;
		playerTrans = GameObject.FindWithTag ("player").transform;
	}

	void LateUpdate ()
	{
		// Iterate through them and find the closest one
		playerPos = playerTrans.position;
		distance = Mathf.Infinity;
		for (int i = 0; i < gos.Length; i++)
			{
			go = gos [i];
			Vector3 diff = go.transform.position - playerPos;
			// Squared distance keeps the same ordering as true distance without a square root.
			float curDistance = diff.sqrMagnitude;
			if (curDistance < distance)
				{
				closest = go;
				distance = curDistance;
				}
			}

		// Disabling comes before enabling, so when the nearest camera is unchanged it ends the
		// frame enabled.
		prevCam.camera.enabled = false;
		closest.camera.enabled = true;
		prevCam = closest;
	}

}
