// Stands in for Unity's engine API (UnityEngine.Camera): plain orthographic and perspective maths between the
// screen (pixels, origin bottom left) and the world; it draws nothing.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Maps between screen pixels and world points using the camera's transform, its field of view
	/// or orthographic size, its viewport rect and Screen's size; a perspective screen-to-world
	/// point is scaled by its z distance. main searches Player's object list and falls back to the
	/// first enabled camera when none is tagged MainCamera, where Unity gives null.
	/// </summary>
	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public float depth;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first live enabled camera tagged "MainCamera", else the first camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Player.s_Objects)
				{
					if (!go.m_LiveActive)
						continue;
					foreach (Component c in go.m_Components)
					{
						Camera cam = c as Camera;
						if (cam == null || !cam.enabled || cam.m_Destroyed)
							continue;
						if (go.tag == "MainCamera")
							return cam;
						if (first == null)
							first = cam;
					}
				}
				return first;
			}
		}

		public bool isOrthoGraphic
		{
			get { return orthographic; }
			set { orthographic = value; }
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float aspect
		{
			get
			{
				Rect r = pixelRect;
				return r.height == 0f ? 1f : r.width / r.height;
			}
		}

		// Half the view's height and width at distance 1 (perspective) or in all (orthographic).
		void HalfExtents(out float halfWidth, out float halfHeight)
		{
			halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfWidth = halfHeight * aspect;
		}

		// A screen point as -1..1 across the camera's pixel rect.
		void ToView(Vector3 screen, out float vx, out float vy)
		{
			Rect r = pixelRect;
			vx = (screen.x - r.x) / r.width * 2f - 1f;
			vy = (screen.y - r.y) / r.height * 2f - 1f;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float vx, vy, hw, hh;
			ToView(position, out vx, out vy);
			HalfExtents(out hw, out hh);
			Vector3 local = orthographic
				? new Vector3(vx * hw, vy * hh, position.z)
				: new Vector3(vx * hw * position.z, vy * hh * position.z, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float hw, hh;
			HalfExtents(out hw, out hh);
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float vx = local.x / hw;
			float vy = local.y / hh;
			if (!orthographic && local.z != 0f)
			{
				vx /= local.z;
				vy /= local.z;
			}
			Rect r = pixelRect;
			return new Vector3(r.x + (vx + 1f) * 0.5f * r.width, r.y + (vy + 1f) * 0.5f * r.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
			return new Ray(near, direction);
		}
	}
}
