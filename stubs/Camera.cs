// Part of the plain engine stand-in (not Unity): a perspective camera looking along its transform's forward.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60; // vertical, degrees
		public float nearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		float aspect { get { return (float)Screen.width / Screen.height; } }
		float tanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		// The camera-space point under a pixel at the given depth along forward.
		Vector3 View(Vector3 pixel, float depth)
		{
			return new Vector3((pixel.x / Screen.width * 2 - 1) * tanHalf * aspect * depth, (pixel.y / Screen.height * 2 - 1) * tanHalf * depth, depth);
		}

		public Ray ScreenPointToRay(Vector3 pixel)
		{
			Quaternion r = transform.rotation;
			return new Ray(transform.position + r * View(pixel, nearClipPlane), r * View(pixel, 1));
		}

		public Vector3 ScreenToWorldPoint(Vector3 pixel)
		{
			return transform.position + transform.rotation * View(pixel, pixel.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			float h = tanHalf * v.z;
			return new Vector3((v.x / (h * aspect) + 1) / 2 * Screen.width, (v.y / h + 1) / 2 * Screen.height, v.z);
		}
	}
}
