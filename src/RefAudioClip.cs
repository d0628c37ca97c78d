using UnityEngine;

/// <summary>
/// A shared sound: the clip, its own volume and the global multiplier set by the volume setting.
/// </summary>
public class RefAudioClip : ScriptableObject
{
	public AudioClip clip;
	public float volume = 1f;
	public float globalMulVolume = 1f;

	public float finalVolume
	{
		get { return volume * globalMulVolume; }
	}
}
