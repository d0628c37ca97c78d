// Stand-in for the device plug-in layer: the game-service events (CollectionEventManager) and the
// GameServices facade. Sign-in state and achievement progress live in PluginScript.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CollectionEventManager
{
	public static event Action eventGameServices_onSignInSucceeded;
	public static event Action eventGameServices_onSignInFailed;
	public static event Action eventGameServices_onSignInCanceled;
	public static event Action onAchievmentsSync;

	/// <summary>Steps of each achievement, as last loaded from the service.</summary>
	public static Dictionary<string, int> achievments_step = new Dictionary<string, int>();

	internal static void SignInSucceeded()
	{
		if(eventGameServices_onSignInSucceeded != null)
			eventGameServices_onSignInSucceeded();
	}

	internal static void AchievmentsSync()
	{
		if(onAchievmentsSync != null)
			onAchievmentsSync();
	}

	/// <summary>Host-only: drops every handler and the loaded steps.</summary>
	public static void Reset()
	{
		eventGameServices_onSignInSucceeded = eventGameServices_onSignInFailed = eventGameServices_onSignInCanceled = onAchievmentsSync = null;
		achievments_step = new Dictionary<string, int>();
	}
}

public static class GameServices
{
	public static bool isSignedIn() { return PluginScript.Instance.isSignedIn(); }

	public static class Achievements
	{
		/// <summary>Fills achievments_step with the steps the service holds, then raises onAchievmentsSync.</summary>
		public static void load()
		{
			if(!isSignedIn())
			{
				EngineHost.Report("GameServices.Achievements.load (not signed in)");
				return;
			}
			int n = 0;
			foreach(PluginScript.Achievement a in PluginScript.Instance.Achievements())
			{
				CollectionEventManager.achievments_step[a.id] = a.steps;
				n++;
			}
			EngineHost.Report("GameServices.Achievements.load " + n + " achievements");
			CollectionEventManager.AchievmentsSync();
		}
	}
}
