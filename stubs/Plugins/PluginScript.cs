// Stand-in for the device plug-in layer: PluginScript, the game's bridge to analytics, banner ads,
// the game service (sign-in, leaderboards, achievements), sharing and store links. It keeps the
// service's state in memory and reports every action on the engine host's output.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PluginScript
{
	/// <summary>An achievement as the game service holds it.</summary>
	public class Achievement
	{
		public string id;
		public int maximum;
		public int steps;
		public bool unlocked { get { return steps >= maximum; } }
	}

	/// <summary>The service's own list: id and steps to unlock. Ids not listed unlock in one step.</summary>
	static readonly Dictionary<string, int> List = new Dictionary<string, int>
	{
		{ "achievement.first_game", 1 },
		{ "achievement.games_played", 50 },
		{ "achievement.tutorial", 1 },
	};

	public static PluginScript Instance { get; private set; } = new PluginScript();

	/// <summary>Host-only: signed out, no scores, no achievement progress, banner hidden.</summary>
	public static void Reset() { Instance = new PluginScript(); }

	bool signedIn, banner;
	readonly Dictionary<string, int> best = new Dictionary<string, int>();
	readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

	public string newsletterURl { get { return "https://example.com/newsletter"; } }
	public string googlshare { get { return "https://example.com/store/" + getPName(); } }
	public string minipage { get { return "https://example.com/apps/" + getPName(); } }

	static void Report(string text) { EngineHost.Report("PluginScript." + text); }

	public string getPName() { return "com.example.ballgame"; }
	public void track(string evt) { Report("track " + evt); }
	public void showPromo() { Report("showPromo"); }

	public void showPub(int position)
	{
		Report("showPub " + position + (banner ? " (already shown)" : ""));
		banner = true;
	}

	public void hidePub(int position)
	{
		Report("hidePub " + position + (banner ? "" : " (already hidden)"));
		banner = false;
	}

	public bool isSignedIn() { return signedIn; }

	public void GPGSLogin()
	{
		signedIn = true;
		Report("GPGSLogin signed in");
		CollectionEventManager.SignInSucceeded();
	}

	public void GPGSLogout()
	{
		signedIn = false;
		Report("GPGSLogout signed out");
	}

	public void submitScore(string board, int score)
	{
		int b;
		if(signedIn && (!best.TryGetValue(board, out b) || score > b))
			best[board] = score;
		Report("submitScore " + board + " " + score + (signedIn ? " best " + best[board] : " (not signed in)"));
	}

	public Achievement GetAchievment(string id)
	{
		Achievement a;
		if(!achievements.TryGetValue(id, out a))
		{
			int max;
			achievements[id] = a = new Achievement { id = id, maximum = List.TryGetValue(id, out max) ? max : 1 };
		}
		return a;
	}

	/// <summary>The listed achievements and those used since, with their steps.</summary>
	internal IEnumerable<Achievement> Achievements()
	{
		foreach(string id in List.Keys)
			GetAchievment(id);
		return achievements.Values;
	}

	public void submitAchievement(string id)
	{
		Achievement a = GetAchievment(id);
		if(signedIn)
			a.steps = a.maximum;
		Report("submitAchievement " + id + (signedIn ? " unlocked" : " (not signed in)"));
	}

	public void submitAchievementIncrement(string id, int steps)
	{
		Achievement a = GetAchievment(id);
		if(signedIn)
			a.steps = Math.Min(a.maximum, a.steps + steps);
		Report("submitAchievementIncrement " + id + " +" + steps + (signedIn ? " " + a.steps + "/" + a.maximum + (a.unlocked ? " unlocked" : "") : " (not signed in)"));
	}

	public void showAchievements()
	{
		Report("showAchievements " + (signedIn ? string.Join(", ", Achievements().Select(a => a.id + " " + a.steps + "/" + a.maximum)) : "(not signed in)"));
	}

	public void showLeaderboards()
	{
		Report("showLeaderboards " + (signedIn ? string.Join(", ", best.Select(b => b.Key + " " + b.Value)) : "(not signed in)"));
	}

	public void share(string text, string subject, string title, string url)
	{
		Report("share \"" + title + "\" subject \"" + subject + "\" text \"" + text + "\" " + url);
	}

	public void rate() { Report("rate opens market://details?id=" + getPName()); }
	public void showMoreGames() { Report("showMoreGames opens https://example.com/more-games"); }
	public void showOtherGames() { Report("showOtherGames opens https://example.com/other-games"); }
	public void showMagmaFacebook() { Report("showMagmaFacebook opens https://example.com/facebook-page"); }
}
