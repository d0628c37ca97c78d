/*
 * Cloud save. A DataBehaviour packs its state in length() bytes; while it is enabled and the game
 * services are signed in (the slot is theirs), each change reported through register_onchange
 * writes those bytes to the saved-game slot named after its class. A sign-in passes the slot's
 * bytes, when there are any, to sync, then writes the merged state back.
 */
using System;
using UnityEngine;

namespace Cloud
{
	/// <summary>
	/// Layout version of the bytes a sync reads; there is a single layout so far, so it holds nothing.
	/// </summary>
	public class DataVersion
	{
	}

	public abstract class DataBehaviour : MonoBehaviour
	{
		private bool registered;

		public abstract int length();
		public abstract void fill(byte[] data, int start);
		public abstract void sync(byte[] data, int start, int size, DataVersion exVersion);
		public abstract void register_onchange(Action onchange);

		void OnEnable()
		{
			if(!registered)
			{
				registered = true;
				register_onchange(Save);
			}
			CollectionEventManager.eventGameServices_onSignInSucceeded += Load;
		}

		void OnDisable()
		{
			CollectionEventManager.eventGameServices_onSignInSucceeded -= Load;
		}

		private void Save()
		{
			if(!isActiveAndEnabled || !GameServices.isSignedIn())
				return;
			byte[] data = new byte[length()];
			fill(data, 0);
			SavedGame.Write(GetType().Name, data);
		}

		private void Load()
		{
			byte[] data = SavedGame.Read(GetType().Name);
			if(data != null && data.Length > 0)
				sync(data, 0, data.Length, new DataVersion());
			Save();
		}
	}
}
