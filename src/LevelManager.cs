/*
 * Runs the round loop and moves the game between its states. While the state is PLAYING and every
 * tutorial is complete, Update counts down scaled-time timers that spawn enemies, raise the
 * difficulty and drop coins. It also adds up real play time and hands it to the statistics manager
 * once play stops. The public methods switch between title, in-game, paused, revive and game-over,
 * mostly by closing one UI panel and doing the rest in that panel's callback, so gameState becomes
 * PLAYING only after the in-game panel has finished opening. RestartManager resets the local
 * timers and each gameplay manager before every new run.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class LevelManager : MonoBehaviour
{
   /// <summary>
   /// Assigned in InitManager, not in Awake, so it stays null until MainManager's init routine
   /// reaches this manager.
   /// </summary>
   public static LevelManager instance;

   //Global Variable
   public GameState gameState;

   [Header("UIPanels")]
   public GameObject gameoverUI;

   [Space(10)]
   public Button retryButton;
   public TextMeshProUGUI highscoreText;

   [Header("Enemy Settings")]
   public float enemySpawnTimer = 2f;
   /// <summary>
   /// Number of enemies spawned each time enemySpawnTimer runs out. It starts at 1 and grows by one
   /// every second difficulty step.
   /// </summary>
   private int _enemySpawnRate = 1;
   /// <summary>
   /// Countdown to the next difficulty step. It alternates between 30 and 15 seconds, as traced in
   /// Update.
   /// </summary>
   private float _enemyDifficultyTimer = 30f;
   /// <summary>
   /// Picks which difficulty step comes next: true means the spawn rate rises, false means a new
   /// enemy type is added.
   /// </summary>
   private bool _increaseSpawnRate = false;

   [Header("Coin Settings")]
   public float coinSpawnResetTimer = 10f;
   private float _coinSpawnTimer = 10f;

   [Space(10)]
   public float curTimeScale = 1f;

    [Space(10)]
    public Transform leftWall;
   public Transform rightWall;
   public Transform topCieling;
   public Transform bottomFloor;

   private bool _newHighScore;
   /// <summary>
   /// Real seconds played since the last flush to the statistics manager.
   /// </summary>
   private float GP_Duration;

   public bool IsNewHighScore => _newHighScore;

   private void Update()
   {
      if(gameState != GameState.PLAYING)
      {
         // Flushes the accumulated duration once, on the first frame outside PLAYING, and zeroes
         // it so a pause or game over cannot count it twice.
         if (GP_Duration > 0)
         {
            GameplayStatisticManager.instance.AddGameplayDuration(GP_Duration);
            GP_Duration = 0;
         }
         return;
      }

      // Until the tutorial is done, no timer runs and no play time is counted.
      if(!TutorialManager.instance.completedAllTutorial)
      {
         return;
      }

      // Counts real time, so slow motion does not shorten the reported duration.
      GP_Duration += Time.unscaledDeltaTime;

      // These timers use scaled delta time, so slowing the time scale also slows spawning and
      // difficulty growth.
      enemySpawnTimer -= Time.deltaTime;
      _enemyDifficultyTimer -= Time.deltaTime;
      _coinSpawnTimer -= Time.deltaTime;

      if (enemySpawnTimer <= 0)
      {
         // The reset uses a fixed 2 seconds rather than the inspector's starting value, so after
         // the first spawn, enemy waves come every 2 scaled seconds.
         enemySpawnTimer = 2f;
         for (int i = 0; i < _enemySpawnRate; i++)
         {
            EnemyManager.instance.SpawnNewEnemy();
         }
      }

      // Trace from a fresh run: at 30 s a new enemy type is added and the timer is set to 15; at
      // 45 s the spawn rate becomes 2 and the timer is set to 30; at 75 s another type is added;
      // at 90 s the rate becomes 3.
      if(_enemyDifficultyTimer <= 0)
      {
         if(_increaseSpawnRate)
         {
            _increaseSpawnRate = false;
            _enemyDifficultyTimer = 30f;
            _enemySpawnRate++;
         }
         else
         {
            _increaseSpawnRate = true;
            _enemyDifficultyTimer = 15f;
            EnemyManager.instance.AddNewEnemyType();
         }

      }

      if (_coinSpawnTimer <= 0)
      {
         _coinSpawnTimer = coinSpawnResetTimer;
         // The coin goes to a random on-screen point with z forced to 0, so it sits on the
         // gameplay plane.
         Vector3 newSpawnLoc = CameraManager.instance.GetRandomPosInScreen();
         newSpawnLoc.z = 0;
         CoinManager.instance.SpawnNewCoin(newSpawnLoc);
      }
   }

   /// <summary>
   /// Must run after the camera manager's InitManager, since the four boundary objects are placed
   /// at camera-derived edge positions. MainManager keeps that order.
   /// </summary>
   public void InitManager()
   {
      instance = this;
      gameState = GameState.PRE_GAME;

      leftWall.transform.position = CameraManager.instance.GetLeftPos();
      rightWall.transform.position = CameraManager.instance.GetRightPos();
      bottomFloor.transform.position = CameraManager.instance.GetFloorPos();
      topCieling.transform.position = CameraManager.instance.GetCielingPos();
   }

   public void StartManager()
   {
      //Manager called only once
      UIManager.instance.ShowTitleScreen();
      SoundManager.instance.PlayBGM();

      // The "0" format prints the high score without decimals.
      highscoreText.text = "HiScore: " + PlayerManager.instance.highScore.ToString("0");
   }

   /// <summary>
   /// Runs before each new run, from StartGame, RestartGame and QuitGame. It puts the spawn,
   /// difficulty and coin timers back to their starting values and resets every gameplay manager.
   /// </summary>
   public void RestartManager()
   {
      //Manager Called for every new game
      enemySpawnTimer = 2f;
      _enemySpawnRate = 1;
      _enemyDifficultyTimer = 30f;
      _increaseSpawnRate = false;
      _coinSpawnTimer = coinSpawnResetTimer;

      PowerUpManager.instance.ResetManager();
      PlayerManager.instance.ResetManager();
      EnemyManager.instance.ResetManager();
      TimeManager.instance.ResetManager();
      CoinManager.instance.ResetManager();
      GameplayStatisticManager.instance.ResetManager();
   }

   /// <summary>
   /// Replays straight from the game-over screen. The reset happens only after the game-over panel
   /// has closed, and the player spawns only after the in-game panel has opened.
   /// </summary>
   public void RestartGame()
   {
      UIManager.instance.currencyPanel.ClosePanel();

      UIManager.instance.gameOverPanel.ClosePanel(() => {

         RestartManager();

         UIManager.instance.ingamePanel.ResetPanel();
         UIManager.instance.ingamePanel.OpenPanel(() => {
            PlayerManager.instance.SpawnPlayer();
            gameState = GameState.PLAYING;
         });
      });
   }

   /// <summary>
   /// Like RestartGame, but it leaves the main menu, makes the player visible first and starts the
   /// tutorial once play begins.
   /// </summary>
   public void StartGame()
   {
      UIManager.instance.curUIState = UIState.IN_GAME;
      UIManager.instance.currencyPanel.ClosePanel();

      UIManager.instance.mainMenuPanel.ClosePanel(() =>
      {
         RestartManager();
         PlayerManager.instance.ShowPlayer();

         UIManager.instance.ingamePanel.ResetPanel();
         UIManager.instance.ingamePanel.OpenPanel(() =>
         {
            PlayerManager.instance.SpawnPlayer();
            gameState = GameState.PLAYING;
            TutorialManager.instance.StartTutorial();
         });
      });
   }

   /// <summary>
   /// Passing force ends the run even when the debug invulnerability flag on MainManager is set.
   /// </summary>
   public void GameOver(bool force = false)
   {
      if(MainManager.instance.isInvulnerable && !force)
      {
         return;
      }

      EnemyManager.instance.ClearAllEnemies();
      // The first death at or above the score threshold offers a revive: enemies are paused and
      // the revive panel opens, but nothing is scored or saved yet.
      if (PlayerManager.instance.CanRevive())
      {
         gameState = GameState.REVIVE;
         PlayerManager.instance.SetReviveStatus(true);
         PlayerManager.instance.KillPlayer();
         EnemyManager.instance.PauseEnemies();

         UIManager.instance.curUIState = UIState.REVIVE;
         UIManager.instance.revivePanel.OpenPanel();
      }
      else
      {
         // Final death: the high score is updated first, so the jingle can tell a new record apart
         // from a plain game over. Achievements are then updated, the run's coins are banked and
         // the game-over UI opens.
         _newHighScore = PlayerManager.instance.UpdateHighScore();

         if(_newHighScore)
         {
            SoundManager.instance.PlayOneShotAudio(AudioID.HIGH_SCORE);
         }
         else
         {
            SoundManager.instance.PlayOneShotAudio(AudioID.GAME_OVER);
         }

         AchievementManager.instance.UpdateAchievement(AchievementType.SCORE_POINTS, IncrementType.HIGHEST, (int)PlayerManager.instance.curScore);
         AchievementManager.instance.UpdateAchievement(AchievementType.MATCH_PLAYED, IncrementType.CUMULATIVE, 1);
         AchievementManager.instance.UpdateAchievement(AchievementType.CLOSE_CALLS, IncrementType.CUMULATIVE, GameplayStatisticManager.instance.NearMissed);

         PlayerManager.instance.CollectCoins();
         PlayerManager.instance.KillPlayer();
         EnemyManager.instance.StopSpawn();
         gameState = GameState.GAME_OVER;
         UIManager.instance.curUIState = UIState.GAME_OVER;

         UIManager.instance.ingamePanel.ClosePanel();

         UIManager.instance.gameOverPanel.SetUpPanel();
         UIManager.instance.currencyPanel.OpenPanel();
         UIManager.instance.gameOverPanel.OpenPanel();

         // Counts finished games in PlayerPrefs under the same key that
         // MainManager.OpenStoreRating increments.
         PlayerPrefs.SetInt("StoreRating",PlayerPrefs.GetInt("StoreRating",0) + 1);
         PlayerPrefs.Save();
      }
   }

   /// <summary>
   /// The revive flag is set again so CanRevive returns false for the rest of this run. Play
   /// resumes only after the UI countdown ends.
   /// </summary>
   public void RevivePlayer()
   {
      EnemyManager.instance.ClearAllEnemies();
      PlayerManager.instance.SetReviveStatus(true);
      PlayerManager.instance.ResetPlayer();

      UIManager.instance.revivePanel.QuickClosePanel();
      UIManager.instance.StartCountdown(() => {
         UIManager.instance.curUIState = UIState.IN_GAME;
         PlayerManager.instance.SpawnPlayer();
         gameState = GameState.PLAYING;
      }, true);
   }

   /// <summary>
   /// Coins and enemies are cleared right away, while the player is reset and hidden only after the
   /// game-over panel has closed.
   /// </summary>
   public void GoToHome()
   {
      CoinManager.instance.ResetManager();
      EnemyManager.instance.ClearAllEnemies();

      UIManager.instance.gameOverPanel.ClosePanel(() =>
      {
         PlayerManager.instance.ResetPlayer();
         PlayerManager.instance.HidePlayer();

         UIManager.instance.mainMenuPanel.OpenPanel();
      });
   }

   /// <summary>
   /// Only the state, player, enemies and panels change here. The caller must set the UI state, as
   /// OnApplicationFocus does.
   /// </summary>
   public void PauseGame()
   {
      gameState = GameState.PAUSED;

      PlayerManager.instance.PausePlayer();
      EnemyManager.instance.PauseEnemies();

      UIManager.instance.ingamePanel.ClosePanel();
      UIManager.instance.pausePanel.OpenPanel();
   }

   /// <summary>
   /// Undoes PauseGame by reopening the in-game panel and resuming the player and enemies before
   /// play resumes.
   /// </summary>
   public void ResumeGame()
   {
      UIManager.instance.curUIState = UIState.IN_GAME;
      UIManager.instance.ingamePanel.OpenPanel();
      PlayerManager.instance.ResumePlayer();
      EnemyManager.instance.ResumeEnemies();
      gameState = GameState.PLAYING;
   }

   public void QuitGame()
   {
      UIManager.instance.pausePanel.ClosePanel(() =>
      {
         RestartManager();
         PlayerManager.instance.HidePlayer();
         UIManager.instance.ShowMainMenu();
         gameState = GameState.PRE_GAME;
      });
   }

   /// <summary>
   /// Losing focus mid-run pauses the game automatically, so play does not go on while the app is
   /// in the background.
   /// </summary>
   public void OnApplicationFocus(bool focus)
   {
      if (!focus && gameState == GameState.PLAYING)
      {
         UIManager.instance.curUIState = UIState.PAUSED;
         PauseGame();
      }
   }
}
