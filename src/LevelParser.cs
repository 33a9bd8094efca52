/*
 * Sets up a loaded level by walking its scene hierarchy and acting on marker nodes. Each marker is
 * a child whose lowercase name contains a keyword, and it configures its parent. The marker can
 * add colliders, rigidbodies, cameras or checkpoint components, set the parent's tag and layer,
 * hide its renderer, and register it with the GameController singleton. Before the walk, a
 * device-dependent branch named "dynamic" may be deleted. Afterwards the registered intro, replay
 * and lap lists are sorted by name. setupCheckpoints is called separately, after setupLevel, to
 * chain the CheckPoint components that the walk added into a closed loop.
 */
using UnityEngine;
using System.Collections;

public class LevelParser : MonoBehaviour
	{
	private Object myParent;
	private string levelName;

	public LevelParser()
		{
		}

	public void setupLevel (Object aParent, string aLevelName)
		{
		myParent = aParent;
		levelName = aLevelName;

		// The walk starts from the topmost ancestor of the object named "environment", so the
		// whole hierarchy containing it is parsed, not only that object's subtree.
		Transform rootT = GameObject.Find ("environment").transform;
		rootT = rootT.root;

		// Only the fast and UltarDevice classes keep the "dynamic" branch; every other class,
		// medium included, takes the same removal path.
		if (CONST.DEVICE_CLASS == DeviceClass.FastDevice || CONST.DEVICE_CLASS == DeviceClass.UltarDevice)
			{
			RemoveDynamic (rootT, false);
			}
		else if (CONST.DEVICE_CLASS == DeviceClass.MediumDevice)
			{
			RemoveDynamic (rootT, true);
			}
		else
			{
			RemoveDynamic (rootT, true);
			}

		// Parsing runs after the removal, which takes effect at once, so the "dynamic" children
		// are not visited.
		iterate (rootT);


		// Points are ordered by case-insensitive name, so the scene's naming fixes the sequence.
		// In plain string order "cam10" sorts before "cam2".
		ArrayList al = GameController.GetInstance ().IntroPointList;
		al.Sort (new GameObjectSorter ());

		al = GameController.GetInstance ().ReplayPointList;
		al.Sort (new GameObjectSorter ());

		al = GameController.GetInstance ().LapPointList;
		al.Sort (new GameObjectSorter ());
		}

	private void RemoveDynamic (Transform rootT, bool removeIt)
		{
		if (removeIt == true)
			{
			GameObject go = GameUtil.FindChildByName (rootT.gameObject, "dynamic");
			DestroyImmediate (go);
			}
		}

	/// <summary>
	/// Finds every active CheckPoint, sorts them by name and links each one to the next. Its
	/// trackDirection is the unit vector towards that next checkpoint. For example, a checkpoint at
	/// (0,0,0) followed by one at (0,0,10) gets direction (0,0,1). The CheckPoint components added
	/// by setupCheckPoint only exist once setupLevel has run.
	/// </summary>
	public void setupCheckpoints ()
		{
		CheckPoint[] cpArray = FindObjectsOfType (typeof(CheckPoint)) as CheckPoint[];
		ArrayList tempList = new ArrayList (cpArray);
		tempList.Sort (new CheckPointSorter ());
		CheckPoint cp;
		CheckPoint next;

		for (int i = 0; i < tempList.Count - 1; i++)
			{

			cp = (tempList [i] as CheckPoint);
			next = (tempList [i + 1] as CheckPoint);
			cp.nextCheckPoint = next;
			cp.trackDirection = (next.transform.position - cp.transform.position).normalized;
			}

		// Closes the loop: the last checkpoint by name points back to the first. With a single
		// checkpoint no link is made.
		if (tempList.Count > 1)
			{
			cp = (tempList [tempList.Count - 1] as CheckPoint);
			next = (tempList [0] as CheckPoint);
			cp.nextCheckPoint = next;
			cp.trackDirection = (next.transform.position - cp.transform.position).normalized;
			} 


		// The first checkpoint in name order is used as the lap object.
		cp = (tempList [0] as CheckPoint);
		GameController.GetInstance ().lapGo = cp.gameObject;
		}


	/// <summary>
	/// Recursive depth-first visit. Matching is a substring test on the lowercased name, so a name
	/// holding several keywords triggers each matching setup, in the order written here. Markers
	/// are removed with Destroy, which takes effect only after the current frame. Because of that,
	/// a marker's own children are still walked by the foreach below.
	/// </summary>
	private void iterate (Transform t)
		{
		string nodeName = t.name.ToLower ();

		if (nodeName.IndexOf ("switch_collider") > -1)
			{
			createSwitchCollider (t);
			}

		if (nodeName.IndexOf ("replay_camera") > -1)
			{
			setupReplayPoint (t);
			}

		if (nodeName.IndexOf ("preview_camera") > -1)
			{
			setupIntroPoint (t);
			}

		if (nodeName.IndexOf ("spawn_location") > -1)
			{
			setupSpawnPoint (t);
			}

		if (nodeName.IndexOf ("checkpoint_trigger") > -1)
			{
			setupCheckPoint (t);
			}

		if (nodeName.IndexOf ("stopfall_trigger") > -1)
			{
			createBoxCollider (t);
			// createBoxCollider has just set layer 8; this overrides it to 19 and turns the
			// parent's collider into a trigger.
			t.parent.collider.isTrigger = true;
			t.parent.gameObject.layer = 19;
			}

		if (nodeName.IndexOf ("zone_trigger") > -1)
			{
			// createMeshCollider sets layer 8 first, so the layer assignment after it must come
			// second to win. Unlike the box helper, it leaves the marker in place.
			MeshCollider mc = createMeshCollider (t);
			mc.isTrigger = true;
			t.parent.gameObject.layer = 13;
			}

		if (nodeName.IndexOf ("ditch_trigger") > -1)
			{
			MeshCollider mc = createMeshCollider (t);
			mc.isTrigger = true;
			t.parent.gameObject.layer = 18;
			}

		if (nodeName.IndexOf ("status_trigger") > -1)
			{
			setupLapPoint (t);
			}

		if (nodeName.IndexOf ("box_collider") > -1)
			{
			createBoxCollider (t);
			}

		if (nodeName.IndexOf ("rigidbody_light") > -1)
			{
			setupLightRB (t);
			}

		if (nodeName.IndexOf ("rigidbody_medium") > -1)
			{
			setupMediumRB (t);
			}

		if (nodeName.IndexOf ("rigidbody_heavy") > -1)
			{
			setupHeavyRB (t);
			}

		if (nodeName.IndexOf ("mesh_collider") > -1)
			{
			createMeshCollider (t);
			// The renamed parent keeps its collider, tag "collision" and layer 8 from
			// createMeshCollider.
			t.parent.name = "env_mesh";
			}

		if (nodeName.IndexOf ("start_position") > -1)
			{
			createPlayer (t);
			}

		foreach (Transform child in t)
			{
			iterate (child);
			}
		}

	/// <summary>
	/// The three rigidbody presets differ only in mass and drag. Each also adds a box collider,
	/// tags the parent "collision" and puts it on layer 20.
	/// </summary>
	private void setupLightRB (Transform t)
		{
		t.parent.gameObject.AddComponent ("BoxCollider");
		t.parent.gameObject.tag = "collision";
		t.parent.gameObject.layer = 20;
		Rigidbody rb = t.parent.gameObject.AddComponent (typeof(Rigidbody)) as Rigidbody;
		rb.mass = 1;
		rb.drag = 1;
		Destroy (t.gameObject);
		}

	private void setupMediumRB (Transform t)
		{
		t.parent.gameObject.AddComponent ("BoxCollider");
		t.parent.gameObject.tag = "collision";
		t.parent.gameObject.layer = 20;
		t.parent.gameObject.AddComponent (typeof(Rigidbody));
		t.parent.rigidbody.mass = 100;
		t.parent.rigidbody.drag = 0.5f;
		Destroy (t.gameObject);
		}

	private void setupHeavyRB (Transform t)
		{
		t.parent.gameObject.AddComponent ("BoxCollider");
		t.parent.gameObject.tag = "collision";
		t.parent.gameObject.layer = 20;
		t.parent.gameObject.AddComponent (typeof(Rigidbody));
		t.parent.rigidbody.mass = 5;
		t.parent.rigidbody.drag = 1;
		Destroy (t.gameObject);
		}

	private void setupReplayPoint (Transform t)
		{
		t.parent.gameObject.tag = "replayCam";
		t.parent.gameObject.layer = 15;
		Vector3 v = t.parent.transform.position;
		Quaternion q = t.parent.transform.rotation;

		// Camera.CopyFrom also moves this camera to the main camera's transform, so the parent's
		// saved position and rotation are written back afterwards. The camera starts disabled and
		// stays off until ReplayCameraController switches it on.
		Camera cam = t.parent.gameObject.AddComponent ("Camera") as Camera;
		cam.CopyFrom (Camera.main);
		cam.transform.position = v;
		cam.transform.rotation = q;
		cam.enabled = false;

		// The field of view comes from the saved "ReplayCamFov" preference, defaulting to 15 when
		// none is stored.
		cam.fieldOfView = PlayerPrefs.GetInt ("ReplayCamFov", 15);

		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}

		GameController.GetInstance ().AddReplayPoint (t.parent.gameObject);
		Destroy (t.gameObject);
		}

	private void setupIntroPoint (Transform t)
		{
		t.parent.gameObject.tag = "collision";
		t.parent.gameObject.layer = 8;
		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}
		GameController.GetInstance ().AddIntroPoint (t.parent.gameObject);
		Destroy (t.gameObject);
		}

	private void setupSpawnPoint (Transform t)
		{
		t.parent.gameObject.tag = "collision";
		t.parent.gameObject.layer = 8;
		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}
		GameController.GetInstance ().AddSpawnPoint (t.parent.gameObject);
		Destroy (t.gameObject);
		}

	private void setupCheckPoint (Transform t)
		{
		BoxCollider bc = t.parent.gameObject.AddComponent (typeof(BoxCollider)) as BoxCollider;
		bc.isTrigger = true;
		t.parent.gameObject.AddComponent ("CheckPoint");
		t.parent.gameObject.tag = "CheckPoint";
		t.parent.gameObject.layer = 12;
		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}
		Destroy (t.gameObject);
		}

	private void setupLapPoint (Transform t)
		{
		BoxCollider bc = t.parent.gameObject.AddComponent (typeof(BoxCollider)) as BoxCollider;
		bc.isTrigger = true;
		t.parent.gameObject.layer = 21;
		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}
		GameController.GetInstance ().AddLapPoint (t.parent.gameObject);
		Destroy (t.gameObject);
		}


	private MeshCollider createMeshCollider (Transform t)
		{
		MeshCollider mc = t.parent.gameObject.AddComponent ("MeshCollider") as MeshCollider;
		t.parent.gameObject.tag = "collision";
		t.parent.gameObject.layer = 8;
		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}
		return mc;
		}

	private void createBoxCollider (Transform t)
		{
		t.parent.gameObject.AddComponent ("BoxCollider");
		t.parent.gameObject.tag = "collision";
		t.parent.gameObject.layer = 8;
		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}
		Destroy (t.gameObject);
		}

	private void createSwitchCollider (Transform t)
		{
		t.parent.gameObject.AddComponent ("MeshCollider");
		t.parent.gameObject.tag = "switchcollision"; 
		t.parent.gameObject.layer = 8;
		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}
		Destroy (t.gameObject);
		}

	private void createPlayer (Transform t)
		{
		GameController.GetInstance ().PlayerStartGO = t.parent.gameObject;
		if (t.parent.renderer)
			{
			t.parent.renderer.enabled = false;
			}
		Destroy (t.gameObject);
		}

	/// <summary>
	/// Both comparers cast to the expected type and compare names case-insensitively. They are used
	/// with ArrayList.Sort.
	/// </summary>
	public class GameObjectSorter : IComparer
		{
		#region IComparer Members
		int IComparer.Compare (object x, object y)
			{
			return (new CaseInsensitiveComparer ()).Compare (((GameObject)x).name, ((GameObject)y).name);
			}
		#endregion
		}

	public class CheckPointSorter : IComparer
		{
		#region IComparer Members
		int IComparer.Compare (object x, object y)
			{
			return (new CaseInsensitiveComparer ()).Compare (((CheckPoint)x).name, ((CheckPoint)y).name);
			}
		#endregion
		}
	}
