// Stand-in for Unity's camera, renderers, audio and immediate-mode GUI (Camera, Renderer,
// MeshRenderer, Material, TextMesh, AudioSource, GUI, GUIStyle): not Unity's code. Nothing is drawn
// and no sound is made; each keeps the state the scripts read. The camera's projection is real
// (perspective, 60 degrees, near 0.3, far 1000, the screen's aspect).
using System.Linq;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return EngineLoop.SceneObjects().Where(go => go.activeInHierarchy && go.tag == "MainCamera")
					.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return GeometryUtility.ScreenRay(transform.position, transform.rotation, fieldOfView, aspect, nearClipPlane,
				new Vector2(position.x, position.y), Screen.width, Screen.height);
		}
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		/// <summary>A unit cube around the object, scaled with it.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override Component CloneFor(GameObject owner)
		{
			Renderer r = (Renderer)base.CloneFor(owner);
			r.material = new Material { color = material.color };
			return r;
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float pitch = 1;

		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			isPaused = false;
		}

		public void PlayDelayed(float delay) { Play(); }

		public void Stop()
		{
			isPlaying = false;
			isPaused = false;
		}

		public void Pause()
		{
			isPaused = isPlaying;
			isPlaying = false;
		}
	}

	public class GUIStyle { }

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) { }

		/// <summary>Nothing is drawn, so nothing is ever pressed.</summary>
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
	}
}
