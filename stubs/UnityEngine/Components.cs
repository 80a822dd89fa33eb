// Stand-in for Unity's built-in components: Camera, AudioSource, Animation, colliders, Rigidbody, Physics,
// NavMeshAgent, renderers and particles. They keep the state the scripts read back; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Built-in components that advance with the frame (animation time, agent movement).</summary>
	internal interface ITick { void Tick(float deltaTime); }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float orthographicSize = 5;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>
		/// This stub always casts a perspective ray across the whole screen and ignores rect and
		/// orthographicSize, unlike Unity, which maps the point through the camera's viewport rect
		/// and its orthographic projection when set.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float nx = (p.x / Screen.width - 0.5f) * 2f * h * Screen.width / Screen.height;
			float ny = (p.y / Screen.height - 0.5f) * 2f * h;
			return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Math.Abs(v.z) < 1e-5f) v.z = 1e-5f;
			float nx = v.x / v.z / (h * Screen.width / Screen.height), ny = v.y / v.z / h;
			return new Vector3((nx * 0.5f + 0.5f) * Screen.width, (ny * 0.5f + 0.5f) * Screen.height, v.z);
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		/// <summary>The last clip given to PlayOneShot, and its volume.</summary>
		public AudioClip lastOneShot;
		public float lastOneShotVolume;
		bool playing;

		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; lastOneShotVolume = volumeScale; }
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1;
		public bool loop;
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public int layer;
		public float speed = 1;
		public float time;
		public bool enabled;
	}

	public sealed class Animation : Behaviour, ITick
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		/// <summary>The name of the clip playing now, or null.</summary>
		public string playingClip { get { return playing == null ? null : playing.name; } }

		/// <summary>Gives this animation a clip of that name and length (what the model's import holds).</summary>
		public AnimationClip AddClip(string name, float length, bool loop = false)
		{
			AnimationClip c = new AnimationClip { name = name, length = length, loop = loop };
			clips.RemoveAll(x => x.name == name);
			clips.Add(c);
			states.Remove(name);
			if (clip == null) clip = c;
			return c;
		}

		public AnimationClip GetClip(string name) { return clips.FirstOrDefault(c => c.name == name); }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					AnimationClip c = GetClip(name);
					if (c == null) return null;
					states[name] = s = new AnimationState { name = name, clip = c };
				}
				return s;
			}
		}

		public bool IsPlaying(string name) { return playing != null && playing.name == name; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null || !gameObject.activeInHierarchy) return false;
			if (playing != s) s.time = 0;       // a clip already playing is not rewound
			playing = s; s.enabled = true;
			return true;
		}
		/// <summary>
		/// This stub switches to the clip at once with no blending, unlike Unity, which fades the
		/// clip in over a time (0.3 s by default).
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { playing = null; }
		/// <summary>
		/// This stub rewinds only the clip playing now, unlike Unity's Rewind(), which rewinds
		/// every animation.
		/// </summary>
		public void Rewind() { if (playing != null) playing.time = 0; }

		void ITick.Tick(float dt)
		{
			if (playing == null) return;
			playing.time += dt * playing.speed;
			if (!playing.clip.loop && (playing.speed >= 0 ? playing.time >= playing.clip.length : playing.time <= 0)) playing = null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual bool Intersects(Ray ray, out float distance, out Vector3 normal) { distance = 0; normal = Vector3.zero; return false; }
		internal virtual float DistanceTo(Vector3 p) { return Vector3.Distance(ClosestPointOnBounds(p), p); }
		public virtual Vector3 ClosestPointOnBounds(Vector3 position) { return transform.position; }
		public Vector3 center = Vector3.zero;
		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		/// <summary>
		/// This stub's box ignores rotation: bounds and ray tests use an axis-aligned box of size
		/// times scale, whereas Unity's box turns with its object.
		/// </summary>
		Vector3 half { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f; } }

		// World bounds are axis-aligned boxes around the centre.
		public override Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Vector3 c = worldCenter, h = half;
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		internal override bool Intersects(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = worldCenter, h = half;
			float tmin = 0, tmax = float.MaxValue; normal = Vector3.zero; distance = 0;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
			int axis = -1; float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			distance = tmin;
			if (axis >= 0) normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
			return true;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public float radius = 0.5f;
		float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

		/// <summary>
		/// This stub gives a point on the sphere itself, unlike Unity's ClosestPointOnBounds, which
		/// clamps to the axis-aligned bounding box.
		/// </summary>
		public override Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Vector3 c = worldCenter, d = p - c;
			float r = worldRadius;
			return d.magnitude <= r ? p : c + d.normalized * r;
		}

		internal override bool Intersects(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = worldCenter, oc = ray.origin - c;
			float r = worldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			distance = 0; normal = Vector3.zero;
			if (q <= 0) { normal = -ray.direction; return true; }
			float disc = b * b - q;
			if (disc < 0 || b > 0) return false;
			distance = -b - (float)Math.Sqrt(disc);
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}

	public sealed class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		public override Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Vector3 c = worldCenter; float hh = height * 0.5f;
			Vector3 q = new Vector3(Mathf.Clamp(p.x, c.x - radius, c.x + radius), Mathf.Clamp(p.y, c.y - hh, c.y + hh), Mathf.Clamp(p.z, c.z - radius, c.z + radius));
			return q;
		}
		/// <summary>
		/// This stub tests the capsule as an upright cylinder with flat ends and ignores rotation
		/// and scale, unlike Unity, which gives it rounded caps.
		/// </summary>
		internal override bool Intersects(Ray ray, out float distance, out Vector3 normal)
		{
			BoxCollider approx = null; distance = 0; normal = Vector3.zero;
			Vector3 c = worldCenter, oc = ray.origin - c; oc.y = 0;
			Vector3 d = ray.direction; d.y = 0;
			float a = d.sqrMagnitude, b = Vector3.Dot(oc, d), q = oc.sqrMagnitude - radius * radius;
			if (a < 1e-8f) return q <= 0 && approx == null;
			float disc = b * b - a * q;
			if (disc < 0) return false;
			float t = (-b - (float)Math.Sqrt(disc)) / a;
			if (t < 0) t = 0;
			Vector3 hit = ray.GetPoint(t);
			if (Math.Abs(hit.y - c.y) > height * 0.5f) return false;
			distance = t; normal = (hit - new Vector3(c.x, hit.y, c.z)).normalized;
			return true;
		}
	}

	public sealed class Rigidbody : Component, ITick
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public float mass = 1;
		public void AddRelativeForce(Vector3 force) { velocity += transform.rotation * force * (Time.fixedDeltaTime / mass); }

		// Falls under gravity and moves by its velocity; stops dead at the first solid collider (not its own)
		// along the step. The ray starts a little behind, so a body resting on a surface stays on it.
		void ITick.Tick(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
			Vector3 step = velocity * dt;
			float length = step.magnitude;
			if (length < 1e-6f) return;
			const float back = 0.01f;
			Ray ray = new Ray(transform.position - step / length * back, step);
			RaycastHit hit;
			if (Physics.Cast(ray, out hit, length + back, c => !c.isTrigger && !c.transform.IsChildOf(transform)))
			{
				transform.position = hit.point;
				velocity = Vector3.zero;
			}
			else transform.position += step;
		}
	}

	public class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders()
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			// With minDistance 0, this stub's Raycast hits a box or sphere that the ray starts
			// inside, at distance 0, unlike Unity, which ignores such colliders.
			return Cast(ray, out hitInfo, maxDistance, c => (layerMask & (1 << c.gameObject.layer)) != 0, 0);
		}

		/// <summary>The nearest hit among the colliders taken, farther than minDistance (a Rigidbody's step
		/// skips the colliders it starts inside).</summary>
		internal static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, Func<Collider, bool> take, float minDistance = 1e-4f)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue; bool hit = false;
			foreach (Collider c in Colliders())
			{
				if (!take(c)) continue;
				float d; Vector3 n;
				if (!c.Intersects(ray, out d, out n) || d > maxDistance || d >= best || d < minDistance) continue;
				best = d; hit = true;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = n };
			}
			return hit;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c => c.DistanceTo(position) <= radius).ToArray();
		}

		// Trigger enter/exit between colliders that overlap, where one side is a trigger and one side
		// has a Rigidbody (on its object or a parent).
		internal static void Step()
		{
			List<Collider> all = Colliders().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || (Body(a) == null && Body(b) == null)) continue;
					if (a.transform.root == b.transform.root && Body(a) == Body(b)) continue;
					if (Overlap(a, b)) now.Add((a, b));
				}
			foreach ((Collider a, Collider b) in now)
				if (!touching.Contains((a, b))) { Notify(a, b, "OnTriggerEnter"); }
			foreach ((Collider a, Collider b) in touching.ToList())
				if (!now.Contains((a, b)) && a && b) Notify(a, b, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static Rigidbody Body(Collider c) { return c.GetComponentInParent<Rigidbody>(); }

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 pa = a.ClosestPointOnBounds(b.worldCenter), pb = b.ClosestPointOnBounds(pa);
			return Vector3.Distance(pa, pb) < 1e-3f || b.DistanceTo(pa) < 1e-3f || a.DistanceTo(b.worldCenter) < 1e-3f;
		}

		static void Notify(Collider a, Collider b, string message)
		{
			if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (b && a && b.gameObject.activeInHierarchy) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}
	}

	public sealed class NavMeshAgent : Behaviour, ITick
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3? target;

		// As in Unity, a Stop holds (a new destination or ResetPath included) until Resume.
		public bool SetDestination(Vector3 t) { target = t; return true; }
		public void ResetPath() { target = null; }
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		public bool isStopped { get; set; }

		// Moves straight towards the destination at speed, and stops within stoppingDistance.
		void ITick.Tick(float dt)
		{
			if (!enabled || isStopped || !target.HasValue) return;
			Vector3 to = target.Value - transform.position; to.y = 0;
			float dist = to.magnitude;
			if (dist <= stoppingDistance || dist < 1e-4f) return;
			float step = Math.Min(speed * dt, dist - stoppingDistance);
			transform.position += to.normalized * step;
			transform.rotation = Quaternion.LookRotation(to);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public sealed class ParticleSystem : Component
	{
		public float duration = 1;
		float startedAt = float.NegativeInfinity;
		public void Play() { startedAt = Time.time; }
		/// <summary>
		/// This stub counts the system as playing only for duration after Play, even when it loops,
		/// and IsAlive ignores withChildren and living particles; Unity keeps a looping system
		/// playing until Stop.
		/// </summary>
		public bool isPlaying { get { return Time.time - startedAt < duration; } }
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}
}
