// Stand-in for the Unity engine: renderers, audio, the orthographic camera and plain physics.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material _material;
		internal bool ownMaterial;

		public bool enabled = true;

		public Material sharedMaterial { get { return _material; } set { _material = value; ownMaterial = false; } }

		/// <summary>The first read makes this renderer's own copy of a shared material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					_material = _material == null ? new Material((Shader)null) : new Material(_material);
					ownMaterial = true;
				}
				return _material;
			}
			set
			{
				_material = value;
				ownMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	/// <summary>Plays in unscaled time: isPlaying holds for the clip's length unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		private float _volume = 1;
		private float _end = -1;

		public AudioClip clip;
		public bool loop;

		public float volume { get { return _volume; } set { _volume = Mathf.Clamp(value, 0, 1); } }

		public bool isPlaying { get { return _end >= 0 && (loop || Time.unscaledTime < _end); } }

		public void Play()
		{
			if (clip == null)
				return;
			_end = Time.unscaledTime + clip.length;
			Engine.Out.WriteLine("Sound: " + clip.name + " on " + gameObject.name + ", volume " + volume);
		}

		public void Stop() { _end = -1; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	/// <summary>Orthographic: orthographicSize is half the view's height in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The first active camera of the scene.</summary>
		public static Camera main
		{
			get
			{
				Object[] cameras = FindSceneObjectsOfType(typeof(Camera));
				return cameras.Length > 0 ? (Camera)cameras[0] : null;
			}
		}

		private float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>Starts at the world point under the pixel, on the camera's plane, and looks along +z.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world centre and half extents in x and y; a sphere gives its radius for both.</summary>
		internal virtual void Extent(out Vector3 centre, out Vector2 half) { centre = transform.position; half = Vector2.zero; }

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !Engine.Root(gameObject).asset; } }

		internal bool Contains(float x, float y)
		{
			Vector3 c;
			Vector2 h;
			Extent(out c, out h);
			if (this is SphereCollider)
				return (x - c.x) * (x - c.x) + (y - c.y) * (y - c.y) <= h.x * h.x;
			return Mathf.Abs(x - c.x) <= h.x && Mathf.Abs(y - c.y) <= h.y;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Extent(out Vector3 centre, out Vector2 half)
		{
			Vector3 s = transform.lossyScale;
			centre = transform.position + Vector3.Scale(s, center);
			half = new Vector2(Mathf.Abs(s.x * size.x) / 2, Mathf.Abs(s.y * size.y) / 2);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Extent(out Vector3 centre, out Vector2 half)
		{
			Vector3 s = transform.lossyScale;
			centre = transform.position + Vector3.Scale(s, center);
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			half = new Vector2(r, r);
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
	}

	/// <summary>
	/// Each step moves the bodies by their velocity (and gravity), then tells both objects of each
	/// pair that began to overlap in x and y: OnTriggerEnter when either is a trigger, else
	/// OnCollisionEnter. Nothing else is done: the scripts set velocities themselves.
	/// </summary>
	public static class Physics
	{
		private static HashSet<long> _touching = new HashSet<long>();

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			_touching.Clear();
		}

		/// <summary>The nearest live collider whose shape holds the ray's x and y.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider c in Object.FindSceneObjectsOfType(typeof(Collider)))
			{
				if (!c.Live || !c.Contains(ray.origin.x, ray.origin.y))
					continue;
				float z = c.transform.position.z;
				if (z < nearest)
				{
					nearest = z;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			List<Collider> colliders = new List<Collider>();
			foreach (Collider c in Object.FindSceneObjectsOfType(typeof(Collider)))
				if (c.Live)
					colliders.Add(c);
			List<Collider> moving = new List<Collider>();
			foreach (Rigidbody body in Object.FindSceneObjectsOfType(typeof(Rigidbody)))
			{
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				Collider c = body.GetComponent<Collider>();
				if (c != null && c.Live)
					moving.Add(c);
			}
			HashSet<long> touching = new HashSet<long>();
			foreach (Collider a in moving)
				foreach (Collider b in colliders)
				{
					if (a.gameObject == b.gameObject || !Overlap(a, b))
						continue;
					long key = Key(a, b);
					if (touching.Add(key) && !_touching.Contains(key))
						Enter(a, b);
				}
			_touching = touching;
		}

		private static long Key(Collider a, Collider b)
		{
			long x = a.id, y = b.id;
			return x < y ? x << 32 | y : y << 32 | x;
		}

		private static bool Overlap(Collider a, Collider b)
		{
			Vector3 ca, cb;
			Vector2 ha, hb;
			a.Extent(out ca, out ha);
			b.Extent(out cb, out hb);
			float dx = Mathf.Abs(ca.x - cb.x), dy = Mathf.Abs(ca.y - cb.y);
			if (a is SphereCollider && b is SphereCollider)
				return dx * dx + dy * dy < (ha.x + hb.x) * (ha.x + hb.x);
			if (a is SphereCollider || b is SphereCollider)
			{
				// The box's nearest point to the sphere's centre lies within the radius.
				float r = a is SphereCollider ? ha.x : hb.x;
				Vector2 box = a is SphereCollider ? hb : ha;
				float ex = Mathf.Max(dx - box.x, 0), ey = Mathf.Max(dy - box.y, 0);
				return ex * ex + ey * ey < r * r;
			}
			return dx < ha.x + hb.x && dy < ha.y + hb.y;
		}

		private static void Enter(Collider a, Collider b)
		{
			if (a.isTrigger || b.isTrigger)
			{
				a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
