// Stand-in for the Unity engine's Application, Screen, Time, Debug and SystemInfo: this machine's values, plain ones where no device exists.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application {
		internal static readonly RuntimePlatform machine = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static RuntimePlatform platform = machine;
		public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');

		public static bool isWebPlayer { get { return platform == RuntimePlatform.WindowsWebPlayer; } }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 800 by 480 in this stub, unlike Unity, which reports the real display; the
		/// tests' GUI rects and clicks assume this size.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public static class Debug {
		/// <summary>
		/// Writes to standard output in this stub, not to Unity's own log; the tests read it back
		/// by capturing Console.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum DeviceType { Desktop }

	public static class SystemInfo {
		public static string operatingSystem = RuntimeInformation.OSDescription;
		public static string processorType = RuntimeInformation.ProcessArchitecture.ToString();
		public static int processorCount = Environment.ProcessorCount;
		public static int systemMemorySize = (int) (GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
		public static string deviceUniqueIdentifier = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
		public static string deviceName = Environment.MachineName;
		public static string deviceModel = RuntimeInformation.OSArchitecture + " PC";
		public static DeviceType deviceType = DeviceType.Desktop;
		// No graphics device and no sensors here.
		public static string graphicsDeviceName = "Null Device", graphicsDeviceVendor = "none", graphicsDeviceVersion = "none";
		public static int graphicsMemorySize, graphicsDeviceID, graphicsDeviceVendorID, graphicsShaderLevel, graphicsPixelFillrate, supportedRenderTargetCount;
		public static bool supportsShadows, supportsRenderTextures, supportsImageEffects, supports3DTextures, supportsComputeShaders, supportsInstancing;
		public static bool supportsAccelerometer, supportsGyroscope, supportsLocationService, supportsVibration;
	}
}
