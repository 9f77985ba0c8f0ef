// Stand-in for Unity's engine part Application: data paths (GAME_DATA_PATH), platform, levels through Simulation.Scenes.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		/// <summary>Env GAME_DATA_PATH (created if missing), else &lt;current dir&gt;/PersistentData.</summary>
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string temporaryCachePath => Path.GetTempPath();
		public static bool isEditor => false;
		public static bool isPlaying => true;
		/// <summary>
		/// Fixed values: the stub always reports an Android mobile player whatever the host, where
		/// Unity reports the platform it runs on.
		/// </summary>
		public static bool isMobilePlatform => true;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string version => "1.0";
		public static string identifier => "com.example.football";
		public static string unityVersion => "5.6.0f3";
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>Position of the loaded level in Simulation.Scenes, -1 if none.</summary>
		public static int loadedLevel => Simulation.Scenes.Keys.ToList().IndexOf(loadedLevelName);
		/// <summary>Takes effect at the end of the current frame (at once outside a frame).</summary>
		public static void LoadLevel(string name) => Simulation.LoadLevel(name);
		public static void LoadLevel(int index) => Simulation.LoadLevel(Simulation.Scenes.Keys.ElementAt(index));

		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			// Only logs and sends OnApplicationQuit to live scripts; the process keeps running,
			// unlike Unity, where Quit ends the player.
			foreach (var b in Simulation.s_behaviours.ToArray())
				if (!b._destroyed) Messages.Call(b, "OnApplicationQuit");
		}
	}
}
