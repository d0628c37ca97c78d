// Stand-in for the device plug-in layer: LocalNotif, the device's scheduled notifications. It
// keeps them (one per id, a new one replaces it) and reports each.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotifParams
{
	public DateTime date;
	public string text;
	public string id;

	public NotifParams(DateTime date, string text, string id)
	{
		this.date = date;
		this.text = text;
		this.id = id;
	}
}

public class LocalNotif
{
	public static LocalNotif I { get; private set; } = new LocalNotif();

	/// <summary>Host-only: nothing scheduled.</summary>
	public static void Reset() { I = new LocalNotif(); }

	public readonly List<NotifParams> scheduled = new List<NotifParams>();

	public void addNotif(NotifParams p)
	{
		scheduled.RemoveAll(n => n.id == p.id);
		scheduled.Add(p);
		EngineHost.Report("LocalNotif.addNotif " + p.id + " at " + p.date.ToString("yyyy-MM-dd HH:mm:ss") + ": " + p.text);
	}
}
