// Plain stand-in for the Unity engine: Renderer, Camera, AudioSource, Collider, Rigidbody (state only, no rendering or dynamics).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum CameraClearFlags { SolidColor, Depth }

	// An orthographic view over the whole screen.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects)
				{
					if (go.IsAsset || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					// Unity's Camera.main is null when no enabled camera is tagged MainCamera, but
					// this stub falls back to the first enabled camera.
					if (first == null) first = c;
				}
				return first;
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / HalfWidth + 1f) / 2f, (local.y / orthographicSize + 1f) / 2f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x * 2f - 1f) * HalfWidth, (position.y * 2f - 1f) * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_clip;
		[NonSerialized] bool m_playing;
		[NonSerialized] float m_start;

		public bool loop { get; set; }
		public bool ignoreListenerVolume { get; set; }

		public AudioClip clip
		{
			get { return m_clip; }
			set { if (value != m_clip) m_playing = false; m_clip = value; }
		}

		// A clip plays for its length in real time; a looping one until stopped.
		public bool isPlaying
		{
			get { return m_playing && m_clip != null && (loop || Time.realtimeSinceStartup - m_start <= m_clip.length); }
		}

		public void Play()
		{
			m_playing = m_clip != null;
			m_start = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			m_playing = false;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class WheelCollider : Collider
	{
	}

	public enum RigidbodyInterpolation { None, Interpolate }

	public class Rigidbody : Component
	{
		/// <summary>
		/// The velocity is only stored; unlike with Unity's physics, nothing here moves the object
		/// by it.
		/// </summary>
		public Vector3 velocity { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
	}
}
