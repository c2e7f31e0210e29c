// Stand-in for Unity's engine for this project: cameras, colliders, renderers, sound, animation and effects (nothing is drawn or heard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// A new camera starts orthographic here, while a new Unity camera is perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		// The first active, enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera camera && camera.enabled)
						return camera;
				return null;
			}
		}

		public float aspect => Screen.height == 0 ? 1 : (float)Screen.width / Screen.height;

		// Orthographic only: screen x and y span the view box, z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Quaternion r = transform.rotation;
			float x = (position.x / Screen.width * 2 - 1) * orthographicSize * aspect;
			float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
			return transform.position + r * new Vector3(x, y, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 boxCenter => Vector3.zero;
		internal virtual Vector3 boxSize => Vector3.one;

		// The world box that holds the collider's box after the object's position, rotation and scale.
		public Bounds bounds
		{
			get
			{
				Vector3 half = boxSize * 0.5f, min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = transform.TransformPoint(boxCenter + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
					min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
					max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// Tested in the collider's own space, so a turned box is hit where it really is; a ray starting inside misses.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy)
				return false;
			Vector3 origin = transform.InverseTransformPoint(ray.origin);
			Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
			Vector3 min = boxCenter - boxSize * 0.5f, max = boxCenter + boxSize * 0.5f;
			float near = float.MinValue, far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0 || near > maxDistance)
				return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 boxCenter => center;
		internal override Vector3 boxSize => size;
	}

	public static class Physics
	{
		internal static readonly HashSet<int> ignored = new HashSet<int>();

		/// <summary>
		/// Layer numbers outside 0 to 31 are accepted here without the error Unity logs.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore)
				ignored.Add(key);
			else
				ignored.Remove(key);
		}

		internal static bool Ignored(int layer1, int layer2) => ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// This is a plain field here, while Unity's material getter gives the renderer its own
		/// copy of the shared material.
		/// </summary>
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Material(string name) => this.name = name;
	}

	public class Texture : Object
	{
		public Texture(string name) => this.name = name;
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) : base(name) { }
	}

	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	// Clips have no length here: the clip played stays "playing" until another is played or Stop.
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string clip;
		public string playing;
		public string queued;

		public bool isPlaying => playing != null;

		public AnimationState this[string name]
		{
			get
			{
				// An unknown name creates a new state here, where Unity returns null.
				if (!states.TryGetValue(name, out AnimationState state))
					states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public bool Play() => clip != null && Play(clip);

		public bool Play(string animation)
		{
			// This always succeeds here, even for a clip that does not exist, where Unity returns
			// false.
			playing = animation;
			queued = null;
			return true;
		}

		public void Stop()
		{
			playing = null;
			queued = null;
		}

		/// <summary>
		/// The fade length is ignored, and the clip switches at once.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

		public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			// The queue mode is ignored here. A clip queued behind a playing one is only stored in
			// queued, while Unity starts it when the playing clip ends.
			if (playing == null)
				Play(animation);
			else
				queued = animation;
		}
	}

	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip(string name, float length = 1)
		{
			this.name = name;
			this.length = length;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public float volume = 1;
		public bool loop;
		public readonly List<string> played = new List<string>();
		bool on;
		float startedAt;

		// A clip that does not loop stops after its length (real time).
		public bool isPlaying => on && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);

		public void Play()
		{
			if (clip == null)
				return;
			on = true;
			startedAt = Time.realtimeSinceStartup;
			played.Add(clip.name);
		}

		public void Stop() => on = false;

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip != null)
				played.Add(clip.name);
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying;
		public int playCount;

		public void Play(bool withChildren = true)
		{
			isPlaying = true;
			playCount++;
		}

		public void Stop(bool withChildren = true) => isPlaying = false;
	}

	public sealed class ParticleEmitter : Component
	{
		public int emitted;

		public void Emit() => emitted++;
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}
}
