/*
 * Checkpoint component holding the next checkpoint and a direction vector.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
	public CheckPoint nextCheckPoint;
	public Vector3 trackDirection;
}
