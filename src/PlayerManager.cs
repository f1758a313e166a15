/*
 * Holds the player's lasting and per-run numbers and passes control calls on to the BallScript
 * player. The lasting values are the coin balance, the high score and the ad and free-coin
 * cooldowns; the per-run ones are the current score and the shield and revive flags. Balance,
 * score and high score are stored as ObscuredInt values from the anti-cheat library. Coins picked
 * up in a run collect separately and join the balance only in CollectCoins at game over, while two
 * display counters let the UI count up toward the real values. Registering with the save manager
 * makes GetSaveGameData and LoadGameData turn the saved fields into JSON and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class PlayerManager : MonoBehaviour, ISaveGameHandlers
{
   public static PlayerManager instance;

   public BallScript player;

   /// <summary>
   /// Coins picked up in the current run, not yet added to the balance.
   /// </summary>
   private ObscuredInt _collectedCoins = 0;
   private ObscuredInt _playerCoins;

   public int playerCoins => _playerCoins;
   /// <summary>
   /// Balance shown in the currency panel. AddCoins can add without it, so it may lag behind
   /// playerCoins until AddDisplayCoins catches up.
   /// </summary>
   public int playerDisplayCoins;
   /// <summary>
   /// Run coins the in-game UI has counted so far. AllCoinsReached compares it against
   /// _collectedCoins.
   /// </summary>
   public int inGameCoinDisplay;
   public ObscuredInt curScore;
   private ObscuredInt _highScore;
   public int highScore => _highScore;
   private ObscuredBool _hasShield;
   public bool hasShield => _hasShield;
   
   private DateTime _nextAdsTime;
   private DateTime _nextFreeCoinTime;
   public DateTime NextAdsTime => _nextAdsTime;
   public DateTime NextFreeCoinTime => _nextFreeCoinTime;
   /// <summary>
   /// Not part of the save data, so the ad cooldown schedule restarts from 3 minutes each session.
   /// </summary>
   private int _adsWatchedCounter;

   [Header("Settings")]
   public bool oneTap = true;
   /// <summary>
   /// Lowest current score at which CanRevive allows a revive.
   /// </summary>
   public int scoreThreshold = 10;
   [Space(10)]
   public GameObject flavorTextPrefab;

   private List<FlavorTextScript> _flavorTextPool = new List<FlavorTextScript>();
   /// <summary>
   /// Set by SetReviveStatus when a revive is offered. It limits each run to one revive until
   /// ResetManager clears it.
   /// </summary>
   private bool _hasRevived = false;

   public void InitManager()
   {
      instance = this;

      // Registering here, before MainManager calls LoadGame, lets the saved player data reach
      // LoadGameData.
      SaveGameManager.instance.RegisterSaveGameHandlers(SaveDataKeys.PlayerKey, this);

      player.UpdatePlayerControl(oneTap);
   }

    public void StartManager()
   {
      _collectedCoins = 0;
      inGameCoinDisplay = 0;

      _hasRevived = false;
      
      // StartManager runs after LoadGame, so the displayed balance starts equal to the loaded one.
      playerDisplayCoins = playerCoins;
      player.InitPlayerBall();
   }

   public void ResetManager()
   {
      _collectedCoins = 0;
      inGameCoinDisplay = 0;
      _hasRevived = false;

      curScore = 0;
      player.ResetPlayer();
   }

   /// <summary>
   /// Only a strictly higher score counts. A tie returns false, and nothing is submitted or saved.
   /// </summary>
   public bool UpdateHighScore()
   {
      if (curScore > _highScore)
      {
         _highScore = curScore;
         SocialManager.instance.SubmitNewHighscore(_highScore, "YOUR_LEADERBOARD_ID");
         SaveGameManager.instance.SaveGame();
         return true;
      }
      else
      {
         return false;
      }
   }

   public void AddInGameDisplayCoins(int value)
   {
      inGameCoinDisplay += value;
      UIManager.instance.ingamePanel.UpdateCoinText();
      UIManager.instance.ingamePanel.HideCoinUI();
   }

   public void PickUpCoins(int value)
   {
      _collectedCoins += value;
      UIManager.instance.ingamePanel.ShowCoinUI();
   }

   public void HidePlayer()
   {
      player.gameObject.SetActive(false);
   }

   public void ShowPlayer()
   {
      player.gameObject.SetActive(true);
   }

   public void ResetPlayer()
   {
      player.ResetPlayer();
   }

   public void SpawnPlayer()
   {
      player.SpawnPlayer();
   }

   public void KillPlayer()
   {
      player.KillPlayer();
   }

   public void PausePlayer()
   {
      player.PausePlayer();
   }

   public void ResumePlayer()
   {
      player.ResumePlayer();
   }

   public void UpdateInGamePlayer()
   {
      player.UpdateInGamePlayer();
   }

   public void UpdatePlayerControl()
   {
      player.UpdatePlayerControl(oneTap);
   }

   public bool AllCoinsReached()
   {
      // Example: with 5 coins picked up and the display at 3, this returns false until two more
      // AddInGameDisplayCoins(1) calls.
      return _collectedCoins == inGameCoinDisplay;
   }

   public void CollectCoins()
   {
      // Banks the run's coins into the balance and the displayed balance, then clears both run
      // counters so a second call adds nothing.
      AddCoins(_collectedCoins, true);
      _collectedCoins = 0;
      inGameCoinDisplay = 0;
   }

   public bool CanRevive()
   {
      // Example: with scoreThreshold 10, a run ending at 9 cannot revive, one ending at 10 can,
      // and after one revive no run can until the reset.
      return (!_hasRevived && curScore >= scoreThreshold);
   }

   public void SetReviveStatus(bool revive)
   {
      _hasRevived = revive;
   }

   public void SetShieldStatus(bool shield)
   {
      _hasShield = shield;
   }

   public void AddNearMissScore()
   {
      curScore += 10;
   }

   public void ShowRandomFlavorText()
   {
      FlavorTextScript tempScript = GetFlavorText();
      tempScript.ShowFlavorText(player.transform.position + Vector3.up * 0.5f);
   }

   public void ShowPowerUpText(PowerUpType type)
   {
      FlavorTextScript tempScript = GetFlavorText();
      tempScript.ShowPowerUpText(type,player.transform.position + Vector3.up * 0.5f);
   }

   /// <summary>
   /// Reuses an inactive pooled text and takes it out of the pool. A new instance joins the pool
   /// only when PoolFlavorText hands it back.
   /// </summary>
   private FlavorTextScript GetFlavorText()
   {
      for (int i = 0; i < _flavorTextPool.Count; i++)
      {
         if (!_flavorTextPool[i].gameObject.activeInHierarchy)
         {
            FlavorTextScript tempScript = _flavorTextPool[i];
            _flavorTextPool.RemoveAt(i);
            return tempScript;
         }
      }


      GameObject newFlavorText = Instantiate(flavorTextPrefab);
      return newFlavorText.GetComponent<FlavorTextScript>();
   }

   public void PoolFlavorText(FlavorTextScript tScript)
   {
      _flavorTextPool.Add(tScript);
      tScript.DisableText();
      tScript.gameObject.SetActive(false);
   }

   /// <summary>
   /// Every call updates the coin achievement and saves the game, whether or not the display is
   /// updated.
   /// </summary>
   public void AddCoins(int value, bool addToDisplay)
   {
      _playerCoins += value;

      if (addToDisplay)
      {
         AddDisplayCoins(value);
      }

      AchievementManager.instance.UpdateAchievement(AchievementType.COIN_COLLECTED, IncrementType.CUMULATIVE, value);

      SaveGameManager.instance.SaveGame();
   }

   public void AddDisplayCoins(int value)
   {
      playerDisplayCoins += value;
      UIManager.instance.currencyPanel.UpdatePlayerCoinText();
   }

   public void RemoveCoins(int value)
   {
      _playerCoins -= value;
      playerDisplayCoins -= value;
      UIManager.instance.currencyPanel.UpdatePlayerCoinText();
   }

   public bool HaveFreeCoins()
   {
      // A negative difference means the stored time has passed. Default DateTime values lie in the
      // past, so fresh data counts as available.
      return (_nextFreeCoinTime - DateTime.Now).TotalSeconds < 0;
   }

   public bool HaveAdsCoins()
   {
      return (_nextAdsTime - DateTime.Now).TotalSeconds < 0;
   }

   public void RefreshFreeCoinTime()
   {
      _nextFreeCoinTime = DateTime.Now.AddMinutes(15);
   }

   public void RefreshAdsTime()
   {
      // Each refresh lengthens the next ad cooldown: 3, then 5, then 10 minutes, then 15 minutes
      // for every later ad.
      if(_adsWatchedCounter == 0)
      {
         _nextAdsTime = DateTime.Now.AddMinutes(3);
      }
      else if(_adsWatchedCounter == 1)
      {
         _nextAdsTime = DateTime.Now.AddMinutes(5);
      }
      else if(_adsWatchedCounter == 2)
      {
         _nextAdsTime = DateTime.Now.AddMinutes(10);
      }
      else
      {
         _nextAdsTime = DateTime.Now.AddMinutes(15);
      }
      _adsWatchedCounter++;
   }

   /// <summary>
   /// New data only zeroes the coins and high score. The cooldown times keep their default values,
   /// which count as already passed.
   /// </summary>
   public void OnNewGameData()
   {
      _playerCoins = 0;
      _highScore = 0;
   }

   public string GetSaveGameData()
   {
      PlayerSaveData playerData = new PlayerSaveData();
      playerData.highScore = _highScore;
      playerData.coins = _playerCoins;
      playerData.nextAdTime = _nextAdsTime;
      playerData.nextFreeCoinTime = _nextFreeCoinTime;

      return Newtonsoft.Json.JsonConvert.SerializeObject(playerData);
   }

   public void LoadGameData(int version, string loadedData)
   {
      PlayerSaveData loadedPlayerData = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerSaveData>(loadedData);

      _highScore = loadedPlayerData.highScore;
      _playerCoins = loadedPlayerData.coins;

      _nextFreeCoinTime = loadedPlayerData.nextFreeCoinTime;
      _nextAdsTime = loadedPlayerData.nextAdTime;
   }
}
