// Stand-in for the device plug-in layer: FacebookPlugin, the social network's login and posting.
// It keeps the connection state and reports each call.
using System;
using UnityEngine;

public class FacebookPlugin
{
	public static FacebookPlugin Instance { get; private set; } = new FacebookPlugin();

	/// <summary>Host-only: disconnected.</summary>
	public static void Reset() { Instance = new FacebookPlugin(); }

	public bool isConnected { get; private set; }

	public void Login(Action<string> success, Action<string> failure)
	{
		isConnected = true;
		EngineHost.Report("FacebookPlugin.Login connected");
		if(success != null)
			success("connected");
	}

	public void Logout()
	{
		isConnected = false;
		EngineHost.Report("FacebookPlugin.Logout");
	}

	public void statusFeed(string to, Uri link, Uri picture, string name, string caption, string description)
	{
		EngineHost.Report("FacebookPlugin.statusFeed " + (isConnected
			? "\"" + name + "\" caption \"" + caption + "\" description \"" + description + "\" link " + link + " picture " + picture
			: "(not connected)"));
	}
}
