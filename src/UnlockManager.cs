/*
 * Tracks which pictures are unlocked, keeping an in-memory map mirrored to PlayerPrefs under keys
 * of "Unlock_" plus the enum name. Awake loads the stored flag for every enum value, then unlocks
 * the first progression entry, so the progression array must be assigned and non-empty before
 * Awake runs. Unlock writes to both the map and PlayerPrefs. Progression queries walk the array in
 * order, and pictures map to rooms by numeric range.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class UnlockManager : TypedSingleton<UnlockManager> 
{
	private Dictionary<ColouringManager.PictureId, bool> unlockStatus;
	public ColouringManager.PictureId[] unlockProgression;

	ColouringManager.PictureId lastOpenedUnlock;
	    
	private void UnlockDefaultItems()
	{
		Unlock(unlockProgression[0]);
	}
	void Awake () 
	{
		unlockStatus = new Dictionary<ColouringManager.PictureId, bool>();

		foreach(ColouringManager.PictureId unlockId in Enum.GetValues(typeof(ColouringManager.PictureId)))
		{
			unlockStatus[unlockId] = GetUnlockFromPlayerPrefs(unlockId);
		}

		UnlockDefaultItems();
	}

	public bool IsUnlocked(ColouringManager.PictureId unlockId)
	{
		if(unlockStatus.ContainsKey (unlockId))
		{
			return unlockStatus[unlockId];
		}

		return false;
	}
	public void Unlock(ColouringManager.PictureId id)
	{
		unlockStatus[id] = true;
		SetUnlockInPlayerPrefs(id);
	}

	public bool UnlockNextItemAfterThisOne(ColouringManager.PictureId id)
	{
		// If id is not in the array, IndexOf returns -1, so newIndex becomes 0 and the first
		// progression item is unlocked.
		int index = Array.IndexOf(unlockProgression, id);

		int newIndex = index + 1;

		if(newIndex < unlockProgression.Length)
		{
			ColouringManager.PictureId newUnlock = unlockProgression[newIndex];

			bool wasAlreadyUnlocked =IsUnlocked(newUnlock);
			Unlock(newUnlock);
			// True only when this call newly unlocked the item; an item that was already unlocked,
			// or an id at the end of the array, gives false.
			return !(wasAlreadyUnlocked);
		}

		return false;
	}

	public ColouringManager.PictureId GetLastOpenUnlockInProgression()
	{
		// Starts at 1 because Awake and ResetAll unlock index 0. For example, with items 0 and 1
		// unlocked and 2 locked, this returns item 1; with every item unlocked it returns
		// GameComplete.
		for(int i = 1; i < unlockProgression.Length; i++)
		{
			if(!IsUnlocked(unlockProgression[i]))
			{
				return unlockProgression[i-1];
			}
		}

		return ColouringManager.PictureId.GameComplete;
	}

	public SceneManager.SceneId GetLastOpenRoomInProgression()
	{
		ColouringManager.PictureId lastOpenUnlockInProgress = GetLastOpenUnlockInProgression();

		SceneManager.SceneId sceneId = GetRoomFromPictureId(lastOpenUnlockInProgress);

		return sceneId;
	}
	public SceneManager.SceneId GetRoomFromPictureId(ColouringManager.PictureId pictureId)
	{
		// Values below 100 give Playroom, 100–199 DressingRoom, 200–205 Lab and the rest Garden;
		// for example, 203 gives Lab.
		if((int)pictureId < 100)
		{
			return SceneManager.SceneId.Playroom;
		}
		else if((int)pictureId < 200)
		{
			return SceneManager.SceneId.DressingRoom;
		}
		else if((int) pictureId < 206)
		{
			return SceneManager.SceneId.Lab;
		}
		else
		{
			return SceneManager.SceneId.Garden;
		}
	}


	void UnlockAll ()
	{
		// The keys are copied first because Unlock writes into the dictionary, which can
		// invalidate an enumerator over its keys.
		List<ColouringManager.PictureId> keys = new List<ColouringManager.PictureId>(unlockStatus.Keys);
		foreach(ColouringManager.PictureId id in keys)
		{
			Unlock(id);
		}
	}

	void ResetAll ()
	{
		// Clears every PlayerPrefs key, not only the unlock flags.
		PlayerPrefs.DeleteAll();

		//delete all the pictures
		if(Directory.Exists(ColouringManager.GetPictureFolderPath()))
		{
			Directory.Delete(ColouringManager.GetPictureFolderPath(), true);
		}

		unlockStatus = new Dictionary<ColouringManager.PictureId, bool>();
		
		foreach(ColouringManager.PictureId unlockId in Enum.GetValues(typeof(ColouringManager.PictureId)))
		{
			// PlayerPrefs was just cleared, so every flag is set to false directly rather than
			// read back.
			unlockStatus[unlockId] = false;
		}
		UnlockDefaultItems();
	}

	private string GetUnlockPlayerPrefsKey(ColouringManager.PictureId unlockId)
	{
		return "Unlock_" + unlockId;
	}
	private void SetUnlockInPlayerPrefs(ColouringManager.PictureId unlockId)
	{
	    
		string playerPrefsKey = GetUnlockPlayerPrefsKey(unlockId);
		PlayerPrefs.SetInt(playerPrefsKey, 1);
		Debug.Log ("Unlocking key: " + playerPrefsKey);

	}
	private bool GetUnlockFromPlayerPrefs(ColouringManager.PictureId unlockId)
	{
	    
		string playerPrefsKey = GetUnlockPlayerPrefsKey(unlockId);
		int unlockStatus = PlayerPrefs.GetInt(playerPrefsKey);
		// GetInt returns 0 for a missing key, so pictures never saved count as locked.
		return unlockStatus != 0;

	}
}
