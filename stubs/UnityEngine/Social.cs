// Stand-in for the engine's social platform: sign-in always answers not signed in.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();

		public class LocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
	}
}

namespace UnityEngine.Cloud.Analytics
{
	// Stand-in for the analytics service: nothing is sent.
	public static class UnityAnalytics
	{
		public static void StartSDK(string projectId) { }
	}
}
