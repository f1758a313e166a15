/*
 * Steps the player through nine tutorial messages, spawning a tutorial enemy at two of the steps.
 * It records only whether the whole tutorial is done, and saves that through SaveGameManager.
 * StartTutorial shows step 0 unless the tutorial is already completed. Each CompletedTutorial call
 * moves one step forward and shows the matching text. From step 9 on, the panel hides, the
 * completed flag is set and the game is saved at once.
 */
using UnityEngine;

using Newtonsoft;
using Newtonsoft.Json;

public class TutorialManager : MonoBehaviour, ISaveGameHandlers {
    public static TutorialManager instance;

    private bool _completedAllTutorial;
    public bool completedAllTutorial {
        get { return _completedAllTutorial; } }

    /// <summary>
    /// Current step; it is not saved, so an unfinished tutorial restarts from 0.
    /// </summary>
    private int _tutorialIndex;
    public int CurTutorial {
        get { return _tutorialIndex; } }

    // Use this for initialization
    public void InitManager() {
        instance = this;
        SaveGameManager.instance.RegisterSaveGameHandlers(SaveDataKeys.TutorialKey, this);
    }

    public void CompletedTutorial() {
        // Advances by exactly one and shows the new step first; at 9, GetTutorialString returns
        // empty, and the hide below follows.
        _tutorialIndex += 1;

        UIManager.instance.ShowTutorial(_tutorialIndex, GetTutorialString());

        if (_tutorialIndex == 3) {
            // Step 3 spawns a tame enemy at viewport (0.5, 0.8), near the top centre, with z
            // forced to 0.
            EnemyScript tameEnemy = EnemyManager.instance.SpawnNewEnemy(EnemyType.TAME_TUTORIAL);
            Vector3 enemySpawnPos = CameraManager.instance.GetWorldPosFromViewport(0.5f, 0.8f);
            enemySpawnPos.z = 0f;
            tameEnemy.SpawnEnemy(enemySpawnPos);

            UIManager.instance.ShowTutorial(_tutorialIndex, GetTutorialString());
        } else if (_tutorialIndex == 6) {
            EnemyScript aggresiveEnemy = EnemyManager.instance.SpawnNewEnemy(EnemyType.AGGRESIVE_TUTORIAL);
            Vector3 enemySpawnPos = CameraManager.instance.GetWorldPosFromViewport(0.5f, 0.8f);
            enemySpawnPos.z = 0f;
            aggresiveEnemy.SpawnEnemy(enemySpawnPos);

            UIManager.instance.ShowTutorial(_tutorialIndex, GetTutorialString());
        } else if (_tutorialIndex >= 9) {
            UIManager.instance.HideTutorial();
            _completedAllTutorial = true;
            SaveGameManager.instance.SaveGame();
        }
    }

    public void StartTutorial() {
        // Does nothing once the tutorial is completed, so returning players skip it.
        if (!_completedAllTutorial) {
            _tutorialIndex = 0;

            UIManager.instance.ShowTutorial(_tutorialIndex, GetTutorialString());
        }
    }

    // *************** | Instance Methods  | **************** //
    private string GetTutorialString() {
        // Steps 0 to 8 have text; any other index yields an empty string.
        if (_tutorialIndex == 0) {
            return "Tap <color=yellow>RIGHT</color> to Jump <color=yellow>RIGHT</color>.";
        } else if (_tutorialIndex == 1) {
            return "Tap <color=yellow>LEFT</color> to Jump <color=yellow>LEFT</color>.";
        } else if (_tutorialIndex == 2) {
            return "Not too shabby!";
        } else if (_tutorialIndex == 3) {
            return "<color=green>Enemies</color> are a source of power. Consume them to recharge yourself.";
        } else if (_tutorialIndex == 4) {
            return "Go before <color=yellow>THE RING</color> turns them <color=red>HOSTILE</color>!";
        } else if (_tutorialIndex == 5) {
            return "Well Done Captain!";
        } else if (_tutorialIndex == 6) {
            return "<color=red>Hostile</color> enemies are bad. Avoid them at all cost!";
        } else if (_tutorialIndex == 7) {
            return "DODGE IT!";
        } else if (_tutorialIndex == 8) {
            return "You're on your own Captain! Rescue your friends!";
        }

        return string.Empty;
    }

    /// ------------------------------------- | Save Game | ---------------------------------- ///
    public void OnNewGameData() {
        // A new game, or a save without the tutorial section, starts the tutorial again.
        _completedAllTutorial = false;
    }

    public string GetSaveGameData() {
        return JsonConvert.SerializeObject(new TutorialSaveData{ completedTutorial = _completedAllTutorial });
    }

    public void LoadGameData(int version, string loadedData) {
        TutorialSaveData saveData = JsonConvert.DeserializeObject<TutorialSaveData>(loadedData);
        _completedAllTutorial = saveData.completedTutorial;
    }
}
