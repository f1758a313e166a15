using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every manager and brings them up in a fixed order.
/// </summary>
public class MainManager : MonoBehaviour
{
   public static MainManager instance;

   //Main Manager - Manages all managers.
   // 1. Save Game manager - handles data saving and loading.
   // 2. Sound Manager - handles all SFX and BGM.
   // 3. UI Manager - handles all UI in the game.
   // 4. Level Manager - handles all level logic in the game.
   // 5. Enemy Manager - handles the enemy object lifecycle in the game.
   // 6. Time Manager - handles all time scale logic, time slow down, resume etc.
   // 7. Camera Manager - handles all camera logic and VFX.
   // 8. Player Manager - handles player logic and data management.
   // 9. Character Manager - handles character unlock and selection logic.
   // 10. Coin Manager - handles collectable item logic including pick up and spawn.
   // 11. Ad Manager - handles rewarded and interstitial ad.
   // 12. Achievement Manager - handles leaderboard Achievement.
   // 13. Planet Manager - handles hurtable planet objects, including spawning new planets(asteroids).
   // 14. Social Manager - handles social media integration and social links.

   public SaveGameManager saveManager;
   public SoundManager soundManager;
   public UIManager uiManager;
   public LevelManager levelManager;
   public PlayerManager playerManager;
   public TimeManager timeManager;
   public EnemyManager enemyManager;
   public CameraManager cameraManager;
   public CharacterManager characterManager;
   public CoinManager coinManager;
   public AdManager adManager;
   public AchievementManager achievementManager;
   public PlanetManager planetManager;
   public SocialManager socialManager;
   public IAPManager iapManager;
   public GameplayStatisticManager gameplayStatisticManager;
   public PowerUpManager powerUpManager;
   public TutorialManager tutorialManager;

   [Header("Debug")]
   public bool isInvulnerable = false;

   private void Awake()
   {
      instance = this;
      isInvulnerable = false;
   }

   private void Start()
   {
      // Only the last instance to run Awake initializes, so a second copy in the scene does
      // nothing.
      if (instance != this) return;

      Application.targetFrameRate = 45;
      StartCoroutine(InitializeManagersRoutine());
   }

   public IEnumerator InitializeManagersRoutine()
   {
      //Initialize all managers first
      saveManager.InitManager();
      iapManager.InitManager();
      cameraManager.InitManager();
      levelManager.InitManager();
      enemyManager.InitManager();
      timeManager.InitManager();
      soundManager.InitManager();
      characterManager.InitManager();
      playerManager.InitManager();
      uiManager.InitManager();
      coinManager.InitManager();
      adManager.InitManager();
      achievementManager.InitManager();
      planetManager.InitManager();
      socialManager.InitManager();
      gameplayStatisticManager.InitManager();
      powerUpManager.InitManager();
      tutorialManager.InitManager();
      // Each yield waits a frame: all managers register (including save handlers) before the load,
      // and data is loaded before any StartManager reads it.
      yield return null;
      SaveGameManager.instance.LoadGame();
      yield return null;
      socialManager.StartManager();
      characterManager.StartManager();
      playerManager.StartManager();
      planetManager.StartManager();
      uiManager.StartManager();
      yield return null;
      //initialize level manager last
      levelManager.StartManager();
   }

   /// <summary>
   /// Both answers bump the rating counter; only success opens the store.
   /// </summary>
   public void OpenStoreRating(bool success)
   {
      if(success)
      {
         SocialManager.instance.VisitPlayStore();
         PlayerPrefs.SetInt("StoreRating", PlayerPrefs.GetInt("StoreRating", 0) + 1);
         PlayerPrefs.Save();
      }
      else
      {
         PlayerPrefs.SetInt("StoreRating", PlayerPrefs.GetInt("StoreRating", 0) + 1);
         PlayerPrefs.Save();
      }
   }

   public void QuitGame()
   {
      Application.Quit();
   }
}
