/// <summary>
/// A part of the game that SaveGameManager saves and loads under its own key.
/// </summary>
public interface ISaveGameHandlers
{
    void OnNewGameData();
    string GetSaveGameData();
    void LoadGameData(int version, string loadedData);
}
