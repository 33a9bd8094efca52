// Stand-in for the sprite renderer plug-in: SpriteUI keeps the sprites of one sheet, each Sprite a
// quad placed by its client GameObject. Nothing is drawn; the host prints which are shown.
using System.Collections.Generic;
using UnityEngine;

public class Sprite
{
	public GameObject client;
	public float width;
	public float height;
	public bool hidden = false;
	// Local corners, left-hand v1 v2 and right-hand v3 v4; Transform() places them in world.
	public Vector3 v1, v2, v3, v4;
	public Vector3[] world = new Vector3[4];

	public Sprite(GameObject client, float width, float height)
	{
		this.client = client;
		this.width = width;
		this.height = height;
		v1 = new Vector3(0f, 0f, 0f);
		v2 = new Vector3(0f, height, 0f);
		v3 = new Vector3(width, height, 0f);
		v4 = new Vector3(width, 0f, 0f);
		Transform();
	}

	// Turns the local corners by the client's rotation about z and moves them to its position.
	public void Transform()
	{
		Vector3 p = client.transform.position;
		float a = client.transform.rotation.eulerAngles.z * (float)System.Math.PI / 180f;
		float c = (float)System.Math.Cos(a), s = (float)System.Math.Sin(a);
		Vector3[] local = { v1, v2, v3, v4 };
		for (int i = 0; i < 4; i++)
			world[i] = new Vector3(p.x + local[i].x * c - local[i].y * s, p.y + local[i].x * s + local[i].y * c, p.z);
	}
}

public class SpriteUI : MonoBehaviour
{
	public int sheetWidth = 512;
	public int sheetHeight = 512;
	public List<Sprite> sprites = new List<Sprite>();

	public Sprite AddElement(Vector2 pos, float width, float height, float depth, int uvLeft, int uvTop, int uvWidth, int uvHeight)
	{
		GameObject go = new GameObject("sprite_" + sprites.Count);
		go.transform.parent = transform;
		go.transform.position = new Vector3(pos.x, pos.y, depth);
		Sprite sprite = new Sprite(go, width, height);
		sprites.Add(sprite);
		return sprite;
	}

	public void SetHidden(Sprite sprite, bool hide) { sprite.hidden = hide; }

	// Pixel (x, y) from the sheet's top-left corner to UV, which starts at the bottom-left.
	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		return new Vector2((float)x / sheetWidth, 1f - (float)y / sheetHeight);
	}

	public void UpdatePositions()
	{
		foreach (Sprite sprite in sprites)
			sprite.Transform();
	}
}
