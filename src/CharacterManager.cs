/*
 * Tracks which characters the player owns, which one is chosen, and which one is being browsed,
 * and saves the owned IDs and chosen ID as JSON through the save-game handler. InitManager builds
 * an ID-to-data table from the settings list and registers with the save system. Load or new-game
 * data fills the owned list, and StartManager can then add every character. Browsing moves
 * _curChosenCharIndex through charDataList, or through the owned list mapped back to charDataList.
 * UpdateChosenChar turns the browsed index into _curChosenCharID and refreshes the in-game player.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour, ISaveGameHandlers
{
    public static CharacterManager instance;

    public CharacterSettings charSetting;
    /// <summary>
    /// Owned character IDs in the order they were obtained, which is the order the owned-stepping
    /// methods cycle through.
    /// </summary>
    private List<int> _ownedCharList = new List<int>();
    /// <summary>
    /// Built once in InitManager. When two entries share an ID, only the first is kept.
    /// </summary>
    private Dictionary<int, CharacterData> _characterTable = new Dictionary<int, CharacterData>();

    /// <summary>
    /// The committed choice, and the only selection value written to save data.
    /// </summary>
    private int _curChosenCharID;
    /// <summary>
    /// Position of the character shown in charDataList, for every way of stepping through it.
    /// </summary>
    private int _curChosenCharIndex;
    public int curChosenCharID { get { return _curChosenCharID; } }

    [Header("Settings")]
    public bool _unlockAll;
    /// <summary>
    /// A value of 1 or more makes the next GetRandomChar return that charDataList entry once. -1
    /// means no special pick is pending.
    /// </summary>
    public int specialGachaIndex = -1;
    public int charUnlockCost = 100;

    public void InitManager()
    {
        instance = this;
        SaveGameManager.instance.RegisterSaveGameHandlers(SaveDataKeys.CharacterKey, this);

        for (int i = 0; i < charSetting.charDataList.Count; i++)
        {
            CharacterData chardata = charSetting.charDataList[i];
            if (!_characterTable.ContainsKey(chardata.charUniqueID))
            {
                _characterTable.Add(chardata.charUniqueID, chardata);
            }
        }

        specialGachaIndex = -1;
    }

    public void StartManager()
    {
        // This only adds IDs that are missing, so running it after a load keeps the loaded list
        // and its order, with the rest appended.
        if (_unlockAll)
        {
            for(int i = 0; i < charSetting.charDataList.Count; i++)
            {
                if(!_ownedCharList.Contains(charSetting.charDataList[i].charUniqueID))
                {
                    _ownedCharList.Add(charSetting.charDataList[i].charUniqueID);
                }
            }
        }
    }

    public Sprite GetCurrentCharSprite()
    {
        // Uses the dictionary indexer, so an ID missing from the table throws KeyNotFoundException
        // instead of returning null.
        return _characterTable[_curChosenCharID].charSprite;
    }

    public GameObject GetCharacterParticle()
    {
        return _characterTable[_curChosenCharID].podParticle;
    }

    public List<CharacterData> GetCharacterDataList()
    {
        return charSetting.charDataList;
    }

    public bool HaveCharacter(int id)
    {
        return _ownedCharList.Contains(id);
    }

    public void UpdateChosenChar()
    {
        // Commits the browsed position as the chosen ID before the player is rebuilt. Calling it
        // without browsing first re-applies the current index.
        _curChosenCharID = GetCharacterDataList()[_curChosenCharIndex].charUniqueID;
        PlayerManager.instance.UpdateInGamePlayer();
    }

    public void UpdateChosenChar(int id)
    {
        _curChosenCharID = id;
        // Keeps the browse index pointing at the newly set ID, so later next or previous steps
        // start from it.
        ResetChosenCharIndex();
        PlayerManager.instance.UpdateInGamePlayer();
    }

    //This is to update the chosen character from charDataList array, use the default character list
    public void UpdateChosenCharIndex(int index)
    {
        _curChosenCharIndex = index;
    }

    public CharacterData LastChosenCharData()
    {
        for (int i = 0; i < charSetting.charDataList.Count; i++)
        {
            if (charSetting.charDataList[i].charUniqueID == _curChosenCharID)
            {
                return charSetting.charDataList[i];
            }
        }

        // If the chosen ID is not in the list, the first entry is returned instead of null.
        return charSetting.charDataList[0];
    }

    public CharacterData GetNextChar()
    {
        _curChosenCharIndex++;
        // Wraps forward. With 4 entries, index 3 steps to 4 and becomes 0.
        if (_curChosenCharIndex >= GetCharacterDataList().Count)
        {
            _curChosenCharIndex = 0;
        }
        return GetCharacterDataList()[_curChosenCharIndex];
    }

    public CharacterData GetPrevChar()
    {
        _curChosenCharIndex--;
        // Wraps backward. With 4 entries, index 0 steps to -1 and becomes 3.
        if (_curChosenCharIndex < 0)
        {
            _curChosenCharIndex = GetCharacterDataList().Count - 1;
        }
        return GetCharacterDataList()[_curChosenCharIndex];
    }

    //use index from ownedList from save data
    public CharacterData GetNextOwnedCharData()
    {
        // Steps through the owned list from the owned position of the character shown, so with 2
        // owned characters it cycles 0, 1, 0.
        _curChosenCharIndex = _ownedCharList.IndexOf(GetCurrentCharDataIndex().charUniqueID) + 1;
        if(_curChosenCharIndex >= _ownedCharList.Count)
        {
            _curChosenCharIndex = 0;
        }
        // The owned entry is an ID and is looked up by key, then the index goes back to its
        // position in charDataList.
        _curChosenCharIndex = GetCharacterDataList().IndexOf(_characterTable[GetCharUniqueIDIndex()]);
        return GetCurrentCharDataIndex();
    }

    public CharacterData GetPrevOwnedCharData()
    {
        // Example: owned [0, 2, 5] with ID 0 shown gives position -1, which wraps to 2 and yields
        // ID 5. Its charDataList position then becomes the index.
        _curChosenCharIndex = _ownedCharList.IndexOf(GetCurrentCharDataIndex().charUniqueID) - 1;
        if(_curChosenCharIndex < 0)
        {
            _curChosenCharIndex = _ownedCharList.Count - 1;
        }

        _curChosenCharIndex = GetCharacterDataList().IndexOf(_characterTable[GetCharUniqueIDIndex()]);
        return GetCurrentCharDataIndex();
    }

    public CharacterData GetCurrentCharDataIndex()
    {
        return GetCharacterDataList()[_curChosenCharIndex];
    }

    private int GetCharUniqueIDIndex()
    {
        // Reads the owned list, so the result is meaningful only while _curChosenCharIndex holds
        // an owned-list position, as it briefly does inside the owned-stepping methods.
        return _ownedCharList[_curChosenCharIndex];
    }

    public void ResetChosenCharIndex()
    {
        // The loop has no break, so with duplicate IDs the last match wins. If nothing matches,
        // the index is left unchanged.
        for (int i = 0; i < charSetting.charDataList.Count; i++)
        {
            if (charSetting.charDataList[i].charUniqueID == _curChosenCharID)
            {
                _curChosenCharIndex = i;
            }
        }
    }

    public void ResetChosenCharID()
    {
        // The reverse of ResetChosenCharIndex: it takes the ID from the current browse position
        // without refreshing the player.
        _curChosenCharID = GetCharacterDataList()[_curChosenCharIndex].charUniqueID;
    }

    public CharacterData GetRandomChar()
    {
        // The special pick is consumed here, so only one draw uses it.
        if(specialGachaIndex >= 1)
        {
            int ind = specialGachaIndex;
            specialGachaIndex = -1;
            return charSetting.charDataList[ind];
        }

        // Random.Range with ints excludes the upper bound. With 5 entries it returns 1 to 4, so
        // entry 0 is never drawn by chance.
        int index = Random.Range(1, charSetting.charDataList.Count);
        return charSetting.charDataList[index];
    }

    public void ObtainChar(int charID)
    {
        if(!_ownedCharList.Contains(charID))
        {
            _ownedCharList.Add(charID);
        }
        // The achievement gets the owned count on every call, even when the ID was already owned.
        // The game is then saved right away.
        AchievementManager.instance.UpdateAchievement(AchievementType.UNLOCK_CHARACTER, IncrementType.HIGHEST, _ownedCharList.Count);
        SaveGameManager.instance.SaveGame();
    }

    public int GetCharacterUnlockedCount()
    {
        return _ownedCharList.Count;
    }

    public int GetLastChosenCharIndex()
    {
        return _curChosenCharIndex;
    }

    #region Save Data Stuff
    public void OnNewGameData()
    {
        // A new game starts with character ID 0 owned.
        _ownedCharList.Add(0);
    }

    public string GetSaveGameData()
    {
        CharacterSaveData saveData = new CharacterSaveData();

        // A copy, so later changes to the owned list do not alter this snapshot before it is
        // serialized.
        saveData.ownedCharacterList = new List<int>(_ownedCharList);
        saveData.lastChosenCharID = _curChosenCharID;

        // Saving also resets the browse index to the chosen ID, which drops any uncommitted
        // browsing position.
        ResetChosenCharIndex();

        return Newtonsoft.Json.JsonConvert.SerializeObject(saveData);
    }

    public void LoadGameData(int version, string loadedData)
    {
        CharacterSaveData saveData = Newtonsoft.Json.JsonConvert.DeserializeObject<CharacterSaveData>(loadedData);

        _ownedCharList = new List<int>(saveData.ownedCharacterList);
        _curChosenCharID = saveData.lastChosenCharID;

        // An empty saved list still leaves character 0 owned.
        if (_ownedCharList.Count <= 0)
        {
            _ownedCharList.Add(0);
        }

        // Aligns the browse index with the loaded chosen ID.
        ResetChosenCharIndex();
    }
    #endregion
}
