/*
 * Values kept in PlayerPrefs under a key set in the scene. Setting a value that differs from the
 * stored one saves it, raises onchange with the new value, then the actions given to addOnChange.
 * Arrays keep one PlayerPrefs entry per cell (key_i, key_i_j).
 */
using System;
using UnityEngine;

/// <summary>
/// An int that can be read and watched.
/// </summary>
public interface IntObservable
{
	int Get();
	void addObserver(Action<int> o);
}

/// <summary>
/// Base of the preferences: the key and the addOnChange actions.
/// </summary>
[Serializable]
public abstract class PlayerPreferenceKey
{
	public string key;
	protected Action changed = delegate {};

	public void addOnChange(Action a)
	{
		changed += a;
	}
}

/// <summary>
/// A single saved value.
/// </summary>
[Serializable]
public abstract class PlayerPreferenceValue<T> : PlayerPreferenceKey
{
	public event Action<T> onchange = delegate {};

	protected abstract T Read();
	protected abstract void Write(T v);

	public T val
	{
		get { return Read(); }
		set
		{
			if(Equals(Read(), value))
				return;
			Write(value);
			onchange(value);
			changed();
		}
	}
}

[Serializable]
public class PlayerPreference : PlayerPreferenceValue<int>, IntObservable
{
	protected override int Read() { return PlayerPrefs.GetInt(key); }
	protected override void Write(int v) { PlayerPrefs.SetInt(key, v); }

	public int Get()
	{
		return val;
	}

	public void addObserver(Action<int> o)
	{
		onchange += o;
	}
}

[Serializable]
public class PlayerPreferenceBool : PlayerPreferenceValue<bool>
{
	protected override bool Read() { return PlayerPrefs.GetInt(key) != 0; }
	protected override void Write(bool v) { PlayerPrefs.SetInt(key, v ? 1 : 0); }
}

[Serializable]
public class PlayerPreferenceFloat : PlayerPreferenceValue<float>
{
	protected override float Read() { return PlayerPrefs.GetFloat(key, 1f); }
	protected override void Write(float v) { PlayerPrefs.SetFloat(key, v); }
}

/// <summary>
/// A date, saved as its ticks; DateTime.MinValue until set.
/// </summary>
[Serializable]
public class PlayerPreferenceDateTime : PlayerPreferenceValue<DateTime>
{
	protected override DateTime Read()
	{
		long ticks;
		return long.TryParse(PlayerPrefs.GetString(key), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
	}

	protected override void Write(DateTime v) { PlayerPrefs.SetString(key, v.Ticks.ToString()); }
}

[Serializable]
public class PlayerPreferenceArrayBool : PlayerPreferenceKey
{
	public bool this[int i]
	{
		get { return PlayerPrefs.GetInt(key + "_" + i) != 0; }
		set
		{
			if(this[i] == value)
				return;
			PlayerPrefs.SetInt(key + "_" + i, value ? 1 : 0);
			changed();
		}
	}
}

[Serializable]
public class PlayerPreferenceArrayInt : PlayerPreferenceKey
{
	public event Action<int, int> onchange = delegate {};

	public int this[int i]
	{
		get { return PlayerPrefs.GetInt(key + "_" + i); }
		set
		{
			if(this[i] == value)
				return;
			PlayerPrefs.SetInt(key + "_" + i, value);
			onchange(i, value);
			changed();
		}
	}
}

[Serializable]
public class PlayerPreferenceArray2DInt : PlayerPreferenceKey
{
	public event Action<int, int, int> onchange = delegate {};

	public int this[int i, int j]
	{
		get { return PlayerPrefs.GetInt(key + "_" + i + "_" + j); }
		set
		{
			if(this[i, j] == value)
				return;
			PlayerPrefs.SetInt(key + "_" + i + "_" + j, value);
			onchange(i, j, value);
			changed();
		}
	}
}
