// Stand-in for the engine's built-in components and assets. Rendering and sound parts keep their
// state only; ParticleEmitter ages and moves its particles each frame; Camera and Physics do the math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Blank placeholder textures: a name and a size, no pixels.
	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		/// <summary>
		/// This fills the normals with zero vectors, one per vertex, unlike Unity, which computes
		/// them from the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// This gives the shared mesh itself, unlike Unity, where reading mesh makes a copy for
		/// this filter on first use, so changes made here also reach every other user of that mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class ParticleRenderer : Renderer { }

	public class Projector : Behaviour
	{
		public Material material;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
		public bool loop, ignoreListenerVolume;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, unlike Unity, where a non-looping source stops
		/// playing when its clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public List<AnimationState> states = new List<AnimationState> { new AnimationState() };
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	public struct Particle
	{
		public Vector3 position, velocity;
		public float energy, size;
		public Color color;
	}

	// Particles live for their energy in seconds and move at their velocity; the engine ages them
	// each frame and drops the dead ones.
	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public float minSize = 1f, maxSize = 1f, minEnergy = 1f, maxEnergy = 1f;
		public float minEmission, maxEmission;
		public Vector3 localVelocity, worldVelocity;
		Particle[] m_particles = new Particle[0];
		float m_emit_carry;

		public Particle[] particles { get { return (Particle[])m_particles.Clone(); } set { m_particles = value ?? new Particle[0]; } }
		public int particleCount { get { return m_particles.Length; } }

		public void Emit() { Emit(Mathf.Max(1, (int)Random.Range(minEmission, maxEmission))); }
		public void Emit(int count)
		{
			Particle[] list = new Particle[m_particles.Length + count];
			m_particles.CopyTo(list, 0);
			for (int i = m_particles.Length; i < list.Length; i++)
			{
				float energy = Random.Range(minEnergy, maxEnergy);
				list[i] = new Particle
				{
					position = transform.position,
					velocity = worldVelocity + transform.TransformDirection(localVelocity),
					energy = energy,
					size = Random.Range(minSize, maxSize), color = Color.white
				};
			}
			m_particles = list;
		}
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			Particle[] list = new Particle[m_particles.Length + 1];
			m_particles.CopyTo(list, 0);
			list[m_particles.Length] = new Particle { position = pos, velocity = velocity, size = size, energy = energy, color = color };
			m_particles = list;
		}
		public void ClearParticles() { m_particles = new Particle[0]; }

		internal void Simulate(float dt)
		{
			if (emit && enabled && gameObject.activeInHierarchy && maxEmission > 0)
			{
				m_emit_carry += Random.Range(minEmission, maxEmission) * dt;
				int n = (int)m_emit_carry;
				m_emit_carry -= n;
				if (n > 0) Emit(n);
			}
			List<Particle> alive = new List<Particle>(m_particles.Length);
			foreach (Particle p in m_particles)
			{
				Particle q = p;
				q.energy -= dt;
				q.position += q.velocity * dt;
				if (q.energy > 0) alive.Add(q);
			}
			m_particles = alive.ToArray();
		}
	}

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1 }

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public RigidbodyInterpolation interpolation;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual bool Raycast(Ray ray, float max, out float distance) { distance = 0; return false; }
		internal virtual float Distance(Vector3 p) { return float.PositiveInfinity; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		Vector3 Center { get { return transform.TransformPoint(center); } }
		float Radius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal override float Distance(Vector3 p) { return Mathf.Max(0, Vector3.Distance(p, Center) - Radius); }
		internal override bool Raycast(Ray ray, float max, out float distance)
		{
			Vector3 oc = ray.origin - Center;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - Radius * Radius, h = b * b - c;
			distance = h < 0 ? 0 : -b - Mathf.Sqrt(h);
			// A ray that starts inside the sphere hits at distance 0 here, unlike Unity, whose
			// raycasts miss colliders that contain their origin.
			if (h >= 0 && distance < 0) distance = 0;
			return h >= 0 && -b + Mathf.Sqrt(h) >= 0 && distance <= max;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	// Against the sphere colliders of active objects, with layer masks.
	public static class Physics
	{
		static IEnumerable<Collider> Colliders(int mask)
		{
			foreach (GameObject go in Engine.Objects)
				if (go.m_active && (mask & (1 << go.layer)) != 0)
					foreach (Component c in go.m_components)
						if (c is Collider col && col.enabled) yield return col;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			Ray ray = new Ray(origin, direction);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
				if (c.Raycast(ray, distance, out _))
					hits.Add(new RaycastHit { collider = c });
			return hits.ToArray();
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if (c.Distance(position) <= radius) list.Add(c);
			return list.ToArray();
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		// Screen point inside the texture's rect (placed by the transform's position in viewport units).
		public bool HitTest(Vector3 screenPosition)
		{
			return gameObject.m_active && enabled && GetScreenRect().Contains(screenPosition);
		}
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(p.x * Screen.width + pixelInset.x - s.x * Screen.width * 0.5f,
				p.y * Screen.height + pixelInset.y - s.y * Screen.height * 0.5f,
				pixelInset.width + s.x * Screen.width, pixelInset.height + s.y * Screen.height);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public Material material = new Material();
	}

	// Perspective or orthographic; screen points are pixels from the bottom left, z the distance
	// along the camera's forward axis.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, depth, orthographicSize = 5f;
		public bool orthographic;
		public Color backgroundColor = Color.black;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get { GameObject go = GameObject.FindWithTag("MainCamera"); return go ? go.GetComponent<Camera>() : null; }
		}

		Vector3 Local(Vector3 screen)
		{
			float nx = 2f * screen.x / Screen.width - 1f, ny = 2f * screen.y / Screen.height - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, screen.z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * t * aspect * screen.z, ny * t * screen.z, screen.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + transform.rotation * Local(screen); }
		public Ray ScreenPointToRay(Vector3 screen)
		{
			screen.z = nearClipPlane;
			Vector3 origin = ScreenToWorldPoint(screen);
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float hx = orthographic ? orthographicSize * aspect : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * aspect * l.z;
			float hy = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z;
			return new Vector3((l.x / hx + 1f) * 0.5f * Screen.width, (l.y / hy + 1f) * 0.5f * Screen.height, l.z);
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
	}
}
