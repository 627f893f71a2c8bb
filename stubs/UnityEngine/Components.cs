// Stand-in for the game engine: camera, rendering, sound, animation, particles, screen, input,
// saved preferences and logging, kept as plain state that a test can read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main => Engine.scene().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		float focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(Screen.width / 2f + l.x * focal / l.z, Screen.height / 2f + l.y * focal / l.z, l.z);
		}

		public Ray ScreenPointToRay(Vector3 s) =>
			new Ray(transform.position, transform.rotation * new Vector3((s.x - Screen.width / 2f) / focal, (s.y - Screen.height / 2f) / focal, 1));
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Behaviour
	{
		Material own;
		public Material material => own ??= new Material();

		/// <summary>
		/// Only tests the object's position against Camera.main's screen, unlike Unity, where
		/// isVisible is true when any camera, including the editor's Scene view, sees the
		/// renderer's bounds.
		/// </summary>
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if (cam == null) return false;
				Vector3 s = cam.WorldToScreenPoint(transform.position);
				return s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
			}
		}

		internal override void cloned() { base.cloned(); own = null; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// Records the clip and ignores volumeScale, unlike Unity, which plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale = 1) => oneShots.Add(c);
		internal override void cloned() { base.cloned(); oneShots = new List<AudioClip>(); }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) => state == name;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public string state;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void Play(string stateName, int layer = -1, float normalizedTime = 0) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
		internal override void cloned() { base.cloned(); bools = new Dictionary<string, bool>(bools); }
	}

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem system;
			public float startRotationY { get => system.rotationY; set => system.rotationY = value; }
		}

		float rotationY, count;
		public bool isPlaying { get; private set; }
		public bool isStopped => !isPlaying;
		public int particleCount => (int)count;
		public MainModule main => new MainModule { system = this };
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Emit(int n) => count += n;

		// Ten particles a second while playing.
		internal override void step()
		{
			if (isPlaying) count += 10 * Time.deltaTime;
		}
	}

	public class Sprite : Object { }

	public class CanvasGroup : Component
	{
		public bool blocksRaycasts = true;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; private set; }

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class Input
	{
		// Set by the host.
		public static Vector3 mousePosition;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string openedURL;

		/// <summary>
		/// Prints and records the URL instead of opening it, as Unity does.
		/// </summary>
		public static void OpenURL(string url)
		{
			openedURL = url;
			Console.WriteLine("open " + url);
		}
	}

	public static class Debug
	{
		public static List<string> logged = new List<string>();

		public static void Log(object message)
		{
			logged.Add(message?.ToString());
			Console.WriteLine(message);
		}

		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		/// <summary>
		/// Does nothing here, and the values live only in memory, unlike Unity, which writes them
		/// to disk.
		/// </summary>
		public static void Save() { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		float fill = 1;
		public Sprite sprite;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
