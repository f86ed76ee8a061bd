// Stand-in for Unity's application services: Application, Screen, Time, Input, Debug, PlayerPrefs,
// JsonUtility, WWW and UnityWebRequest (real HTTP), scene management, and Unity Ads (an ad
// service: plain, it records and prints what it is asked).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// A writable field that starts at the system temp folder here; in Unity it is a read-only
		/// property fixed by the platform.
		/// </summary>
		public static string persistentDataPath = Path.GetTempPath();
		public static string identifier = "com.example.pretendplay";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Console.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Only sets Host.QuitCalled and prints; Unity's Quit ends the player, except in the
		/// Editor.
		/// </summary>
		public static void Quit() { Host.QuitCalled = true; Console.WriteLine("Quit"); }
		public static void LoadLevel(int index) => Host.RequestLoad(index);
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public enum KeyCode { None, Escape }

	/// <summary>One pointer, both mouse button 0 and touch 0, and keys; set by Host each frame.</summary>
	public static class Input
	{
		internal static bool down, held, up;
		internal static TouchPhase phase;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static int touchCount => held || up ? 1 : 0;
		public static Touch GetTouch(int index) => new Touch { position = mousePosition, phase = phase };
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Answers like GetKey, true for as long as the key is in keys; Unity's GetKeyDown is true
		/// only in the frame the key goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Integers kept in a JSON file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Dictionary<string, int> Load() => File.Exists(FilePath)
			? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out int v) ? v : defaultValue;
		/// <summary>
		/// Writes the file at once; Unity holds changes in memory until PlayerPrefs.Save or the
		/// player quits.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			var all = Load();
			all[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
		}
	}

	/// <summary>Public fields, arrays and nested serializable types, on System.Text.Json.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// System.Text.Json also writes public properties and skips private [SerializeField]
		/// fields, while Unity's JsonUtility does the reverse on both.
		/// </summary>
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using JsonDocument doc = JsonDocument.Parse(json);
			foreach (FieldInfo f in objectToOverwrite.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (doc.RootElement.TryGetProperty(f.Name, out JsonElement value))
					f.SetValue(objectToOverwrite, value.Deserialize(f.FieldType, options));
		}
	}

	/// <summary>A real HTTP GET, started at once; waiting on it blocks the frame until it answers.</summary>
	internal class HttpGet
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> task;
		byte[] body;
		internal HttpGet(string url) { task = client.GetAsync(url); }
		internal bool Done
		{
			get
			{
				if (!task.IsCompleted) ((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(11));
				return task.IsCompleted;
			}
		}
		internal string Error => !Done ? null : task.IsFaulted || task.IsCanceled ? "Cannot connect to destination host"
			: task.Result.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)task.Result.StatusCode;
		internal bool NetworkFailed => Done && (task.IsFaulted || task.IsCanceled);
		internal byte[] Body => body ??= NetworkFailed ? new byte[0] : task.Result.Content.ReadAsByteArrayAsync().Result;
		internal void Dispose() { if (task.IsCompletedSuccessfully) task.Result.Dispose(); }
	}

	public class WWW : CustomYieldInstruction
	{
		readonly HttpGet get;
		public WWW(string url) { get = new HttpGet(url); }
		public override bool keepWaiting => !get.Done;
		public byte[] bytes => get.Body;
		public string error => get.Error;
		public void Dispose() => get.Dispose();

		/// <summary>Takes the PNG's size from its header; other data leaves the texture as it is.</summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
			byte[] b = bytes;
			if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return;
			texture.width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
			texture.height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal UnityWebRequest request;
		public string text => System.Text.Encoding.UTF8.GetString(request.get.Body);
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequest request;
		public bool isDone => request.get.Done;
	}

	public class UnityWebRequest
	{
		readonly string url;
		internal HttpGet get;
		public DownloadHandler downloadHandler;
		UnityWebRequest(string url) { this.url = url; downloadHandler = new DownloadHandler { request = this }; }
		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			get = new HttpGet(url);
			return new UnityWebRequestAsyncOperation { request = this };
		}
		public bool isNetworkError => get.NetworkFailed;
		public bool isHttpError => !get.NetworkFailed && get.Error != null;
		public string error => get.Error;
		public void Dispose() => get.Dispose();
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => Host.ActiveScene;
		/// <summary>
		/// The mode is ignored here, while Unity keeps the open scenes loaded for Additive.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.RequestLoad(Host.SceneIndex(sceneName));
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>Unity Ads stand-in: records and prints; a placement is ready once initialised.</summary>
	public static class Advertisement
	{
		public static readonly List<string> Requests = new List<string>();
		public static bool isSupported => true;
		static bool isInitialized;
		static void Record(string request) { Requests.Add(request); Console.WriteLine("Unity Ads: " + request); }
		public static void Initialize(string gameId) { isInitialized = true; Record("Initialize " + gameId); }
		public static bool IsReady(string placementId) => isInitialized;
		public static void Show(string placementId) => Record("Show " + placementId);
		internal static void Reset() { Requests.Clear(); isInitialized = false; }
	}
}
