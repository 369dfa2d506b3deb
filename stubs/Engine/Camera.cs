// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code): Camera.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Projects between the world and screen pixels (origin bottom-left) through its transform.
	/// </summary>
	public class Camera : Behaviour
	{
		#region Public.
		/// <summary>The first enabled camera on an active object, in creation order.</summary>
		public static Camera main
		{
			get
			{
				foreach (Component c in Lifecycle.components)
				{
					Camera cam = c as Camera;
					if (cam != null && !cam._destroyed && cam.enabled && cam._gameObject.activeInHierarchy)
					{
						return cam;
					}
				}
				return null;
			}
		}

		public bool orthographic
		{
			get { return _orthographic; }
			set { _orthographic = value; }
		}

		public float orthographicSize
		{
			get { return _orthographicSize; }
			set { _orthographicSize = value; }
		}

		public float farClipPlane
		{
			get { return _far; }
			set { _far = value; }
		}

		public float aspect
		{
			get { return Screen.width / (float)Screen.height; }
		}

		/// <summary>Pixel x, pixel y, distance along the camera's forward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = HalfHeight(local.z);
			float halfW = halfH * aspect;
			float nx = halfW == 0f ? 0f : local.x / halfW;
			float ny = halfH == 0f ? 0f : local.y / halfH;
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}

		/// <summary>The world point at that pixel, z units along the camera's forward.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeight(position.z);
			float halfW = halfH * aspect;
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			Vector3 local = new Vector3(nx * halfW, ny * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>From the near plane through the pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, _near));
			if (_orthographic)
			{
				return new Ray(near, transform.forward);
			}
			return new Ray(near, ScreenToWorldPoint(new Vector3(position.x, position.y, _near + 1f)) - near);
		}
		#endregion

		#region Private.
		[SerializeField]
		private float _fieldOfView = 60f;
		[SerializeField]
		private bool _orthographic;
		[SerializeField]
		private float _orthographicSize = 5f;
		[SerializeField]
		private float _near = 0.3f;
		[SerializeField]
		private float _far = 1000f;

		/// <summary>Half the view height at that depth.</summary>
		private float HalfHeight(float depth)
		{
			return _orthographic ? _orthographicSize : (float)Math.Tan(_fieldOfView * 0.5f * Math.PI / 180.0) * depth;
		}
		#endregion
	}
}
