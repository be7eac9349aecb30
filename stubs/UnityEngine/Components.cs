// Stand-in for Unity's built-in components: Camera (plain projection), colliders and Physics.Raycast, renderers, lights, AudioSource.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public partial class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f, m_Near = 0.3f, m_Far = 1000f, m_OrthoSize = 5f, m_Depth;
		[SerializeField] bool m_Orthographic;
		[SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
		[SerializeField] int m_EventMask = -1;
		[SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;

		public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
		public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthoSize; } set { m_OrthoSize = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int eventMask { get { return m_EventMask; } set { m_EventMask = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public Rect pixelRect => new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height);
		public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

		public static Camera main => allCameras.FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));
		public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray();

		// camera space: x right, y up, z forward (distance from the camera), scale ignored like Unity's view matrix
		Vector3 ToCamera(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
		Vector3 FromCamera(Vector3 local) => transform.position + transform.rotation * local;
		float HalfHeight(float z) => m_Orthographic ? m_OrthoSize : z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = ToCamera(position);
			float h = HalfHeight(p.z), w = h * aspect;
			if (h == 0 || w == 0) return new Vector3(0.5f, 0.5f, p.z);
			return new Vector3((p.x / w + 1) * 0.5f, (p.y / h + 1) * 0.5f, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * aspect;
			return FromCamera(new Vector3((position.x * 2 - 1) * w, (position.y * 2 - 1) * h, position.z));
		}
		public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(p.x, p.y, m_Near));
			Vector3 dir = m_Orthographic ? transform.rotation * Vector3.forward : ViewportToWorldPoint(new Vector3(p.x, p.y, m_Near + 1)) - transform.position;
			return new Ray(origin, dir);
		}
		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
	}

	public partial class Collider : Component
	{
		[SerializeField] internal bool m_ColliderEnabled = true;
		public bool enabled { get { return m_ColliderEnabled; } set { m_ColliderEnabled = value; } }
		/// <summary>
		/// Base colliders report zero-size bounds at the transform and never register a hit, so
		/// only BoxCollider takes part in raycasts here. In Unity, sphere, capsule and mesh
		/// colliders have real bounds and are hit too.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		// ray in local space against a local box; returns the world distance
		internal virtual bool Hit(Ray ray, float maxDistance, out RaycastHit hit) { hit = default; return false; }
	}

	public partial class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center, m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public override Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix; Vector3 e = m_Size * 0.5f;
				var b = new Bounds(m.MultiplyPoint3x4(m_Center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(m_Center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
		internal override bool Hit(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			Matrix4x4 toWorld = transform.localToWorldMatrix, toLocal = toWorld.inverse;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			Vector3 min = m_Center - m_Size * 0.5f, max = m_Center + m_Size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			// When the ray starts inside the box, tmin is negative and the far face at tmax is
			// returned as the hit. Unity's raycasts do not detect a collider that contains the ray
			// origin.
			float tl = tmin >= 0 ? tmin : tmax;
			if (tl < 0) return false;
			Vector3 point = toWorld.MultiplyPoint3x4(o + d * tl);
			float dist = Vector3.Dot(point - ray.origin, ray.direction);
			if (dist > maxDistance) return false;
			Vector3 n = Vector3.zero; n[axis] = d[axis] > 0 ? -1 : 1;
			hit = new RaycastHit { point = point, distance = dist, collider = this, normal = toWorld.MultiplyVector(n).normalized };
			return true;
		}
	}

	public partial struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (GameObject go in GameObject.s_Live.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Component c in go.m_Components)
					if (c is Collider col && col.enabled && col.Hit(ray, maxDistance, out RaycastHit h)) hits.Add(h);
			}
			// Hits are sorted nearest first here, while Unity's RaycastAll guarantees no order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : default;
			return all.Length > 0;
		}
	}

	public partial class Renderer : Component
	{
		[SerializeField] bool m_RendererEnabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		public bool enabled { get { return m_RendererEnabled; } set { m_RendererEnabled = value; } }
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; } }
		public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
		public Material material
		{
			// This returns the shared material itself and only creates a default one when the slot
			// is empty. Unity returns a per-renderer copy, so edits through it do not reach other
			// renderers.
			get { if (sharedMaterial == null) sharedMaterial = new Material((Shader)null) { name = "Default-Material" }; return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		/// <summary>
		/// These bounds are a zero-size box at the transform position, whereas Unity's enclose the
		/// rendered mesh in world space.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Transform[] m_Bones = new Transform[0];
		public Transform[] bones { get { return m_Bones; } set { m_Bones = value; } }
	}
	public partial class Light : Behaviour { }

	// no sound output: keeps clip, time and play state; time runs on the loop and stops at the clip's end
	public partial class AudioSource : Behaviour
	{
		internal static readonly List<AudioSource> s_Playing = new List<AudioSource>();
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] bool m_Loop, m_PlayOnAwake = true;
		float m_Time;
		bool m_Playing, m_Paused;
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool isPlaying => m_Playing && !m_Paused;
		public float time { get { return m_Time; } set { m_Time = Math.Max(0, value); } }
		public void Play()
		{
			if (m_Clip == null) return;
			if (!m_Paused) m_Time = 0;
			m_Playing = true; m_Paused = false;
			if (!s_Playing.Contains(this)) s_Playing.Add(this);
		}
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void Stop() { m_Playing = m_Paused = false; m_Time = 0; s_Playing.Remove(this); }
		/// <summary>
		/// This plays nothing and leaves isPlaying unchanged, whereas Unity plays the clip on top
		/// of whatever the source is playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		/// <summary>
		/// This creates no object, whereas Unity spawns a temporary GameObject with an AudioSource
		/// at the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

		internal static void Tick(float dt)
		{
			foreach (AudioSource s in s_Playing.ToArray())
			{
				if (s.m_Destroyed || s.m_Clip == null) { s_Playing.Remove(s); continue; }
				if (s.m_Paused || !s.isActiveAndEnabled) continue;
				s.m_Time += dt;
				float len = s.m_Clip.length;
				if (s.m_Time < len) continue;
				if (s.m_Loop && len > 0) s.m_Time %= len;
				else { s.m_Playing = false; s.m_Time = 0; s_Playing.Remove(s); }
			}
		}
	}
}
