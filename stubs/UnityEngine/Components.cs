// Stand-in for the engine's built-in components: cameras, GUI elements, audio, physics and
// rendering parts, holding the state that the game's scripts set and read.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		private float fixedAspect;

		public float aspect
		{
			get { return fixedAspect > 0 ? fixedAspect : (float)Screen.width / Screen.height; }
			set { fixedAspect = value; }
		}

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.camera;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>
		/// Copies only field of view, orthographic size and any fixed aspect, unlike Unity, which
		/// copies all settings.
		/// </summary>
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			orthographicSize = other.orthographicSize;
			fixedAspect = other.fixedAspect;
		}
	}

	public class GUILayer : Behaviour
	{
		/// <summary>The topmost GUI texture whose rectangle holds the point, else null.</summary>
		public GUIElement HitTest(Vector3 screenPosition)
		{
			// The last enabled texture found wins and GUIText is never hit, unlike Unity, which
			// takes the frontmost element and tests GUIText too.
			GUIElement hit = null;
			foreach (GUITexture t in Object.FindObjectsOfType(typeof(GUITexture)))
				if (t.enabled && t.pixelInset.Contains(screenPosition)) hit = t;
			return hit;
		}
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Plays nothing: each call prints what it would play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			Debug.Log("[sound] " + name + " plays " + (clip != null ? clip.name : "nothing") + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying) Debug.Log("[sound] " + name + " stops " + clip.name);
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Debug.Log("[sound] " + name + " plays " + (oneShot != null ? oneShot.name : "nothing") + " once");
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
}
