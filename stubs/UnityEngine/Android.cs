// Stand-in for the device's Java side (AndroidJavaClass/AndroidJavaObject): UnityPlayer.currentActivity
// and the ad plug-in's getInstance() / isApplicationInstalled(activity, packageId), answered from the
// packages installed on the device that the host is given. Any other Java call throws, as JNI would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected const string AdPlugin = "com.elretec.ads.NuttyAds", UnityPlayer = "com.unity3d.player.UnityPlayer";
		/// <summary>Host: the packages installed on the device.</summary>
		public static readonly HashSet<string> installedPackages = new HashSet<string>();
		protected readonly string className;

		internal AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			if (className == AdPlugin && methodName == "isApplicationInstalled" && args.Length == 2 && args[0] is AndroidJavaObject)
				return (T)(object)installedPackages.Contains((string)args[1]);
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
		}

		public void Dispose() { GC.SuppressFinalize(this); }

		internal static bool Known(string className) { return className == AdPlugin || className == UnityPlayer; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			if (!Known(className)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == UnityPlayer && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == AdPlugin && methodName == "getInstance") return (T)(object)new AndroidJavaObject(className);
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
		}
	}
}
