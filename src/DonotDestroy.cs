/*
 * Marks its GameObject to survive scene loads once it starts.
 */
using UnityEngine;

public class DonotDestroy : MonoBehaviour {

	private void Start () {
		DontDestroyOnLoad(gameObject);
	}

}
