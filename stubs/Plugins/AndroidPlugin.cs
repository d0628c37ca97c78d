// Stand-in for the device plug-in layer: AndroidPlugin, the native side that serves the app of
// the day (from appofday.txt beside the build, icons as file:// URLs of files beside it) and
// tells which store the app came from.
using System;
using System.IO;
using UnityEngine;

namespace AndroidPlugin
{
	public static class Mmusia
	{
		/// <summary>
		/// Answers as the device does: message AppOfTheDayReady to "App Of Day Manager" with
		/// "NOAPPOFDAY", or "name§iconUrl§id§clickUrl" of the entry of the day.
		/// </summary>
		public static void sendAppOfTheDay()
		{
			string dir = AppContext.BaseDirectory;
			string file = Path.Combine(dir, "appofday.txt");
			string[] apps = File.Exists(file) ? Array.FindAll(File.ReadAllLines(file), l => l.Split('|').Length == 4 && !l.StartsWith("#")) : new string[0];
			string answer = "NOAPPOFDAY";
			if(apps.Length > 0)
			{
				string[] a = apps[DateTime.Today.DayOfYear % apps.Length].Split('|');
				answer = a[0] + "§" + new Uri(Path.Combine(dir, a[1])).AbsoluteUri + "§" + a[2] + "§" + a[3];
			}
			EngineHost.Report("AndroidPlugin.Mmusia.sendAppOfTheDay " + answer);
			GameObject target = GameObject.Find("App Of Day Manager");
			if(target != null)
				target.SendMessage("AppOfTheDayReady", answer);
		}

		public static void logAppOfDayClick(string id)
		{
			EngineHost.Report("AndroidPlugin.Mmusia.logAppOfDayClick " + id);
		}
	}

	public static class Core
	{
		public static bool IsAmazon() { return false; }
	}
}
