/*
 * Persists game state as one JSON file under the persistent data path, built from handlers that
 * each own a named section. Other managers register an ISaveGameHandlers under a key, so
 * InitManager must run before they register, and LoadGame must run after. SaveGame asks each
 * handler for its string, adds the version and writes the map. LoadGame parses the map and gives
 * each handler its string and the stored version, or tells it to start fresh.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using Newtonsoft;
using Newtonsoft.Json;

public class SaveGameManager : MonoBehaviour {
    public static SaveGameManager instance;

    private int _curSaveVersion;
    private int _loadedSaveVersion;

    public bool enableSaveGame = true;
    private string _saveGamePath = string.Empty;

    /// <summary>
    /// Registered handlers by section key; the first registration for a key wins.
    /// </summary>
    private Dictionary<string, ISaveGameHandlers> _dataHandlers = new Dictionary<string, ISaveGameHandlers>();
    /// <summary>
    /// Scratch map reused by SaveGame and cleared on each call, so stale sections are not written.
    /// </summary>
    private Dictionary<string, string> _saveDatas = new Dictionary<string, string>();

    // ***** PUBLIC METHODS ******
    public void InitManager() {
        instance = this;

        _saveGamePath = Path.Combine(Application.persistentDataPath, "SaveGame.json");
    }

    public void SaveGame() {
        // With saving disabled the call returns without writing; ForceSaveGame gets past this.
        if (!enableSaveGame) {
            return;
        }

        Utility.LogMessage(this, "Save Game", LogType.Log);
        _saveDatas.Clear();

        foreach(KeyValuePair<string, ISaveGameHandlers> handler in _dataHandlers) {
            // Each value is the handler's own JSON text, so the file holds JSON strings nested
            // inside the outer object.
            _saveDatas.Add(handler.Key, handler.Value.GetSaveGameData());
        }

        // The version is serialised like a section, e.g. 3 becomes "3", and it is read back with
        // DeserializeObject<int>.
        _saveDatas.Add(SaveDataKeys.VersionKey, JsonConvert.SerializeObject(_curSaveVersion));
        string jsonData = JsonConvert.SerializeObject(_saveDatas, Formatting.Indented);
        File.WriteAllText(_saveGamePath, jsonData);
    }

    public void LoadGame() {
        Utility.LogMessage(this, "Load Game", LogType.Log);
        // A missing file and an empty file are both treated as a new game, so every handler
        // resets.
        if (!File.Exists(_saveGamePath)) {
            Utility.LogMessage(this, "New Game : Save Game Not Found", LogType.Log);
            foreach (KeyValuePair<string, ISaveGameHandlers> handler in _dataHandlers) {
                handler.Value.OnNewGameData();
            }
            return;
        }

        string loadedJson = File.ReadAllText(_saveGamePath);
        if (string.IsNullOrEmpty(loadedJson)) {
            Utility.LogMessage(this, "New Game : Save Game Not Found", LogType.Log);

            foreach (KeyValuePair<string, ISaveGameHandlers> handler in _dataHandlers) {
                handler.Value.OnNewGameData();
            }

            return;
        }

        Dictionary<string, string> loadedSaveData = JsonConvert.DeserializeObject <Dictionary<string, string>>(loadedJson);

        // The version is read before any handler runs, so each LoadGameData receives it.
        _loadedSaveVersion = JsonConvert.DeserializeObject<int>(loadedSaveData[SaveDataKeys.VersionKey]);

        foreach (KeyValuePair<string, ISaveGameHandlers> handler in _dataHandlers) {
            // A key absent from the file resets only that handler, so a newly added handler does
            // not wipe the others' data.
            if (loadedSaveData.ContainsKey(handler.Key)) {
                handler.Value.LoadGameData(_loadedSaveVersion, loadedSaveData[handler.Key]);
            } else {
                Utility.LogMessage(this, "Error Loading Key : " + handler.Key, LogType.Warning);
                handler.Value.OnNewGameData();
            }
        }
    }

    // Data Handlers
    public void RegisterSaveGameHandlers(string saveKey, ISaveGameHandlers handler) {
        if (!_dataHandlers.ContainsKey(saveKey)) {
            _dataHandlers.Add(saveKey, handler);
        } else {
            Utility.LogMessage(this, "Handler already registered with save manager: " + handler.ToString(), LogType.Log);
        }
    }

    public void ForceSaveGame() {
        // Writes even when saving is disabled, then leaves saving disabled whatever it was before.
        enableSaveGame = true;
        SaveGame();
        enableSaveGame = false;
    }
}
