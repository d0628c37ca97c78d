// Stand-in for the device plug-in layer: the game service's saved-game slot, a named blob kept in
// a file of the service's folder (the example's --cloud), by default Application.persistentDataPath/savedgames.
using System.IO;
using UnityEngine;

public static class SavedGame
{
	/// <summary>Host-only: the folder that holds the slots, shared by a player's devices; null for the default.</summary>
	public static string folder;

	static string PathOf(string slot) { return Path.Combine(folder ?? Path.Combine(Application.persistentDataPath, "savedgames"), slot); }

	public static void Write(string slot, byte[] data)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(PathOf(slot)));
		File.WriteAllBytes(PathOf(slot), data);
		EngineHost.Report("SavedGame.Write " + slot + " " + data.Length + " bytes");
	}

	/// <summary>The slot's bytes, or null when it was never written.</summary>
	public static byte[] Read(string slot)
	{
		byte[] data = File.Exists(PathOf(slot)) ? File.ReadAllBytes(PathOf(slot)) : null;
		EngineHost.Report("SavedGame.Read " + slot + " " + (data == null ? "empty" : data.Length + " bytes"));
		return data;
	}
}
