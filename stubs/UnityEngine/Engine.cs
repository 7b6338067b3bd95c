// Stands in for the Unity engine: value types, screen, input, console, audio, WWW and UI.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	}

	public struct Vector3 { public float x, y, z; }
	public struct Rect { public float x, y; }
	public struct Resolution { public int width, height; }
	public class RectTransform : Component { public Vector2 anchoredPosition; }
	public class WaitForFixedUpdate { }

	// The host sets the display, the application and the mouse.
	public static class Screen
	{
		public static Resolution[] resolutions;
		public static Resolution currentResolution;
		/// <summary>
		/// Only logs the request and leaves currentResolution unchanged; in Unity this changes the
		/// screen resolution.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) => Debug.Log($"Screen.SetResolution {width}x{height}, fullscreen {fullscreen}");
	}

	public static class Application { public static bool isEditor; public static string persistentDataPath; }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool[] mouseButtons = new bool[3];
		public static bool GetMouseButton(int button) => mouseButtons[button];
	}

	public static class PlayerPrefs
	{
		public static Dictionary<string, object> store = new Dictionary<string, object>();
		/// <summary>
		/// Clears only this in-memory dictionary; Unity's PlayerPrefs persist between runs.
		/// </summary>
		public static void DeleteAll() => store.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		/// <summary>
		/// A writable field here, set only by Play and Stop; in Unity isPlaying is read-only and
		/// follows actual playback.
		/// </summary>
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class Resources
	{
		// A file of that name, whatever its extension, under the program's Resources folder; else null.
		public static T Load<T>(string path) where T : Object, new()
		{
			string dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
			return Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0 ? new T { name = path } : null;
		}
	}

	// Fetches at once: http through HttpClient, file:/// from disk. isDone is true once the request ends; error is set if it failed.
	public class WWW
	{
		static HttpClient http = new HttpClient();
		public bool isDone;
		public byte[] bytes = new byte[0];
		public string error;
		string url;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				bytes = url.StartsWith("file:///") ? File.ReadAllBytes(url.Substring(8)) : http.GetAsync(url).Result.EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync().Result;
			}
			catch (Exception e)
			{
				error = e.Message;
				Debug.LogError("WWW " + url + ": " + error);
			}
			isDone = true;
		}

		public AudioClip GetAudioClip() => bytes.Length > 0 ? new AudioClip { name = url } : null;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void RemoveAllListeners() => calls = null;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
	public class Button : Component { public Events.UnityEvent onClick = new Events.UnityEvent(); }
}
