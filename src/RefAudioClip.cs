using UnityEngine;

/// <summary>
/// A shared sound: the clip and its volume, set by the volume setting.
/// </summary>
public class RefAudioClip : ScriptableObject
{
	public AudioClip clip;
	public float globalMulVolume = 1f;
}
