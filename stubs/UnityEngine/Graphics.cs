// Stand-in for the engine's rendering types (renderers, materials, textures, sprites, meshes, cameras, immediate GUI): they keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		/// <summary>
		/// Never set, so it reads 0 here; in Unity it is the texture's size in pixels.
		/// </summary>
		public int width { get; }
		public int height { get; }
	}

	public class Texture2D : Texture { }

	public enum SpriteMeshType { FullRect, Tight }

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public float pixelsPerUnit { get; internal set; } = 100f;
		public Bounds bounds { get { return new Bounds(new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

		/// <summary>
		/// Pivot, extrude and meshType are ignored here; in Unity the pivot sets where the sprite's
		/// bounds are centred.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public static int PropertyToID(string name)
		{
			lock (ids) {
				if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
				return id;
			}
		}
	}

	// Shader properties are set for drawing only, which the stand-in doesn't do.
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public void SetInt(string name, int value) { }
		public void SetVector(string name, Vector4 value) { }
		public void SetVector(int nameID, Vector4 value) { }
		public void SetTexture(string name, Texture value) { }
		public void SetTextureOffset(string name, Vector2 value) { }
		public void SetTextureScale(string name, Vector2 value) { }
	}

	public class MaterialPropertyBlock
	{
		public void SetColor(string name, Color value) { }
		public void SetTexture(string name, Texture value) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];

		// A renderer without a material gets a blank one, so the settings made on it are kept.
		public Material material {
			// Returns the stored material itself, so every renderer sharing it sees the change;
			// Unity hands each renderer its own copy.
			get {
				if (materials.Length == 0) materials = new[] { new Material() };
				return materials[0];
			}
			set { materials = new[] { value }; }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties) { }
	}

	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public class ParticleSystem : Component
	{
		public float startRotation;		// radians
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Returns sharedMesh itself; Unity duplicates a shared mesh on first access and returns
		/// the copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ??= new Mesh(); } set { sharedMesh = value; } }
	}

	public class AnimationClip : Object { }

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	// An orthographic camera: the game draws in 2D.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The first live camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject go in EngineLoop.objects) {
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null) return c;
				}
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = orthographicSize * 2f, w = h * aspect;
			return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * w, (p.y - 0.5f) * h, p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			float h = orthographicSize * 2f, w = h * aspect;
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / w + 0.5f, l.y / h + 0.5f, l.z);
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(pos.x / Screen.width, pos.y / Screen.height, nearClipPlane));
			return new Ray(origin, transform.rotation * Vector3.forward);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		/// <summary>
		/// Gives a default style whatever the name; Unity looks the name up in the current GUI
		/// skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public static class GUI
	{
		public static void Box(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		/// <summary>
		/// Never true here; Unity returns true in the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
	}
}
