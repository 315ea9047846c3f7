// Stand-in for the engine's Application, SystemInfo, Screen, quality/render settings and Debug: this machine as a standalone player.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		static string Folder(string name)
		{
			string root = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "game_data");
			string dir = Path.Combine(root, name);
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Both folders sit under GAME_DATA_DIR, else game_data in the temp folder, and are created
		/// on every read, unlike Unity's per-product folders.
		/// </summary>
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		// The player's data folder is the program's folder: streamingAssetsPath = dataPath + "/StreamingAssets".
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		public static RuntimePlatform platform {
			get {
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Fixed values, not the player settings Unity reads them from.
		/// </summary>
		public static string version { get; } = "1.0";
		public static string productName { get; } = "Game";
		public static string identifier { get; } = "com.example.game";
		public static int targetFrameRate { get; set; } = 30;
		/// <summary>
		/// Always LAN, whatever the real network state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>
		/// Only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
		/// <summary>
		/// Only sets EngineLoop.quitRequested; Unity exits.
		/// </summary>
		public static void Quit() { EngineLoop.quitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return Environment.MachineName; } }
	}

	public enum ScreenOrientation { Portrait = 1 }

	public static class Screen
	{
		// The game's design resolution (portrait 640x1136).
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum BlendWeights { FourBones = 4 }

	public static class QualitySettings
	{
		public static BlendWeights blendWeights { get; set; } = BlendWeights.FourBones;
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
	}

	public class Logger
	{
		public bool logEnabled { get; set; } = true;
	}

	public static class Debug
	{
		/// <summary>
		/// Always true, where Unity gives true only in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static Logger logger { get; } = new Logger();

		static void Write(string kind, object message)
		{
			if (!logger.logEnabled) return;
			Console.Out.WriteLine(kind == null ? Convert.ToString(message) : kind + ": " + message);
		}

		public static void Log(object message) { Write(null, message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
		public static void Assert(bool condition) { if (!condition) Write("Assertion failed", Environment.StackTrace); }
	}
}
