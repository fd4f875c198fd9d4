// Small builders for the example's scenes and prefabs: objects, boxes, GUI pieces and buttons.
using System;
using UnityEngine;

static class Make
{
	public static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	public static Material Mat(string name)
	{
		Material m = new Material();
		m.name = name;
		return m;
	}

	/// <summary>
	/// A placeholder mesh: a MeshRenderer with a blank material of the given name.
	/// </summary>
	public static GameObject Mesh(string name, GameObject parent, Vector3 localPosition, string material)
	{
		GameObject go = Obj(name, parent, localPosition);
		go.AddComponent<MeshRenderer>().material = Mat(material);
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A GUITexture centred on (x, y) in screen fractions, w by h pixels.
	/// </summary>
	public static GUITexture Tex(string name, GameObject parent, float x, float y, float w = 120, float h = 40)
	{
		GameObject go = Obj(name, parent, new Vector3(x, y, 0));
		GUITexture tex = go.AddComponent<GUITexture>();
		tex.pixelInset = new Rect(-w / 2, -h / 2, w, h);
		return tex;
	}

	public static GUIText Text(string name, GameObject parent, float x, float y, string text = "")
	{
		GUIText t = Obj(name, parent, new Vector3(x, y, 0)).AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	public static MenuButton Button(string name, GameObject parent, float x, float y, Action<MenuButton> set)
	{
		MenuButton b = Tex(name, parent, x, y).gameObject.AddComponent<MenuButton>();
		set(b);
		return b;
	}

	public static AudioClip Clip(string name)
	{
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}
}
