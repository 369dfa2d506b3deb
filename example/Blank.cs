using UnityEngine;
using System;

/// <summary>
/// Builds blank placeholder objects: just the children, components and fields the game code looks up.
/// </summary>
public static class Blank
{
	/// <summary>
	/// A new object with a parent and a local position; unrotated and unscaled in its parent.
	/// </summary>
	public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Setting the parent keeps the world pose: the local one is set after.
			go.transform.parent = parent;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// MeshRenderer with a unit mesh and its own material.
	/// </summary>
	public static MeshRenderer Renderer(GameObject go)
	{
		Mesh mesh = new Mesh();
		mesh.bounds = new Bounds(Vector3.zero, Vector3.one);
		go.AddComponent<MeshFilter>().mesh = mesh;
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.material = new Material(Shader.Find("Diffuse"));
		return r;
	}

	/// <summary>
	/// Child with an empty TextMesh and its renderer.
	/// </summary>
	public static TextMesh Text(string name, Transform parent, float x = 0, float z = 0)
	{
		GameObject go = Object(name, parent, x, 0, z);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}

	public static BoxCollider Collider(GameObject go, float sx = 1, float sy = 1, float sz = 1)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = new Vector3(sx, sy, sz);
		return c;
	}

	/// <summary>
	/// Button child with its body, pressed body, selector and collider; unset method names stay empty as serialized.
	/// </summary>
	public static T Button<T>(string name, Transform parent, GameObject target, string invokeOnUp, float x = 0, float z = 0) where T : PelnevikButton
	{
		GameObject go = Object(name, parent, x, 0, z);
		Renderer(Object("button_body", go.transform));
		Renderer(Object("button_body_ON", go.transform));
		Renderer(Object("button_selector", go.transform));
		// A button's face in the popups' x/z plane.
		Collider(go, 60, 1, 30);
		T b = go.AddComponent<T>();
		b.target = target;
		b.invokeOnUp = invokeOnUp;
		b.invokeOnDown = "";
		b.helperMethod = "";
		return b;
	}

	/// <summary>
	/// Animation with a blank clip for each (name, length) pair; the first is the default clip.
	/// </summary>
	public static Animation Clips(GameObject go, params object[] nameLengthPairs)
	{
		Animation anim = go.GetComponent<Animation>();
		if (anim == null)
			anim = go.AddComponent<Animation>();
		for (int i = 0; i + 1 < nameLengthPairs.Length; i += 2)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = (string)nameLengthPairs[i];
			clip.length = Convert.ToSingle(nameLengthPairs[i + 1]);
			anim.AddClip(clip, clip.name);
			if (anim.clip == null)
				anim.clip = clip;
		}
		return anim;
	}

	public static Camera Camera(string name, Transform parent, Vector3 position, Vector3 eulerAngles)
	{
		GameObject go = Object(name, parent);
		go.transform.position = position;
		go.transform.eulerAngles = eulerAngles;
		return go.AddComponent<UnityEngine.Camera>();
	}
}
