/*
 * Plays the game's sounds through AudioSources on its own object, at the clip's globalMulVolume.
 * Play uses one source, so a new Play cuts the last one; PlayMulti takes a free source (or adds
 * one) so sounds overlap; PlayLoop gives each looping clip its own source and StopLoop fades it
 * out. Delays and clip ends are counted in real time, as audio ignores timeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound event manager.
/// </summary>
public class SoundEventManager : MonoBehaviour
{
	public static SoundEventManager I;

	/// <summary>
	/// Every sound of the game; the volume setting sets their globalMulVolume.
	/// </summary>
	public List<RefAudioClip> clips = new List<RefAudioClip>();

	private AudioSource single;
	private List<AudioSource> multi = new List<AudioSource>();
	private Dictionary<RefAudioClip, AudioSource> loops = new Dictionary<RefAudioClip, AudioSource>();

	void Awake()
	{
		I = this;
		single = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		foreach(KeyValuePair<RefAudioClip, AudioSource> l in loops)
			l.Value.volume = l.Key.globalMulVolume;
	}

	public void Play(RefAudioClip clip, float delay = 0f)
	{
		After(delay, () => PlayOn(single, clip));
	}

	/// <summary>
	/// Plays the clip, then runs onEnd when it has played to its end.
	/// </summary>
	public void Play(RefAudioClip clip, Action onEnd)
	{
		PlayOn(single, clip);
		After(clip != null && clip.clip != null ? clip.clip.length : 0f, onEnd);
	}

	public void PlayMulti(RefAudioClip clip, float delay = 0f)
	{
		After(delay, () =>
		{
			if(clip == null || clip.clip == null)
				return;
			AudioSource s = multi.Find(m => !m.isPlaying);
			if(s == null)
				multi.Add(s = gameObject.AddComponent<AudioSource>());
			PlayOn(s, clip);
		});
	}

	public void PlayLoop(RefAudioClip clip)
	{
		if(clip == null || loops.ContainsKey(clip))
			return;
		AudioSource s = gameObject.AddComponent<AudioSource>();
		s.loop = true;
		loops[clip] = s;
		PlayOn(s, clip);
	}

	/// <summary>
	/// Fades the loop of this clip out over fade seconds, then stops it.
	/// </summary>
	public void StopLoop(RefAudioClip clip, float fade)
	{
		AudioSource s;
		if(clip == null || !loops.TryGetValue(clip, out s))
			return;
		loops.Remove(clip);
		StartCoroutine(FadeOut(s, fade));
	}

	private IEnumerator FadeOut(AudioSource s, float fade)
	{
		float from = s.volume;
		for(float t = 0; t < fade; t += Time.unscaledDeltaTime)
		{
			s.volume = from * (1f - t / fade);
			yield return null;
		}
		s.Stop();
		Destroy(s);
	}

	private void PlayOn(AudioSource s, RefAudioClip clip)
	{
		if(clip == null || clip.clip == null)
			return;
		s.Stop();
		s.clip = clip.clip;
		s.volume = clip.globalMulVolume;
		s.Play();
	}

	private void After(float seconds, Action a)
	{
		if(seconds <= 0f)
			a();
		else
			StartCoroutine(Wait(seconds, a));
	}

	private IEnumerator Wait(float seconds, Action a)
	{
		for(float t = 0; t < seconds; t += Time.unscaledDeltaTime)
			yield return null;
		a();
	}
}
