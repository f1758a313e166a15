/*
 * Builds the running game from JSON files under Settings/ plus generated objects. Load reads the
 * tuning first, because every Tune call depends on it. It then creates the inactive scene and
 * template roots and works through level, managers and UI in that order. The two static fields are
 * shared state set by Load, so Prefab, Child and Tune work only once Load has begun. The scene is
 * activated only as the last step, after every reference has been replaced or adjusted.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start, standing in for the scene the engine would load: the main object with MainManager and
/// every manager, the scene's references filled with blank objects, then what blanks can't give: the
/// settings from Settings/, the prefab templates under an inactive root, the ball, the walls with
/// their tags, the enemy layer, list fields and the canvas size.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The enemy templates get this layer and the ball's enemy mask is 1 &lt;&lt; 8 = 256. Both
    /// come from this one constant, so they always agree.
    /// </summary>
    public const int EnemyLayer = 8;

    /// <summary>
    /// Per-class number overrides, keyed by component type name; Tune reads them.
    /// </summary>
    private static JObject _tuning;
    /// <summary>
    /// Inactive parent for all templates, so nothing under it runs.
    /// </summary>
    private static Transform _prefabs;

    public static MainManager Load()
    {
        _tuning = JObject.Parse(ReadSettings("Tuning.json"));
        GameObject scene = new GameObject("Scene");
        // Kept inactive while it is being wired; it is only activated at the end of Load.
        scene.SetActive(false);
        _prefabs = new GameObject("Prefabs").transform;
        _prefabs.gameObject.SetActive(false);

        MainManager main = scene.AddComponent<MainManager>();
        // Fills the scene's references with blank objects. Every later step replaces or adjusts
        // those blanks, so this call must come first.
        Engine.FillReferences(main);

        SetUpLevel(main);
        SetUpManagers(main);
        // SetUpUI reads the power-up settings that SetUpManagers assigns, so the order of these
        // calls matters.
        SetUpUI(main.uiManager, main.powerUpManager.mPowerUpSettings);

        scene.SetActive(true);
        return main;
    }

    private static void SetUpLevel(MainManager main)
    {
        main.cameraManager.mainCam.transform.position = new Vector3(0, 0, -10);

        // The level's own game over UI is unused: its button and text sit in it, hidden.
        LevelManager level = main.levelManager;
        level.retryButton.transform.SetParent(level.gameoverUI.transform);
        level.highscoreText.transform.SetParent(level.gameoverUI.transform);
        level.gameoverUI.SetActive(false);
        AddWall(level.leftWall, "BounceWalls", new Vector2(1, 40));
        AddWall(level.rightWall, "BounceWalls", new Vector2(1, 40));
        AddWall(level.bottomFloor, "Floor", new Vector2(40, 1));
        AddWall(level.topCieling, "Cieling", new Vector2(40, 1));

        // The ball's body sits on the ball itself, not on a blank child.
        BallScript ball = main.playerManager.player;
        // Removes the blank object that held the body; the ball itself gets the physics components
        // below.
        UnityEngine.Object.Destroy(ball.ballRigidBody.gameObject);
        ball.ballRigidBody = ball.gameObject.AddComponent<Rigidbody2D>();
        ball.gameObject.AddComponent<CircleCollider2D>();
        ball.gameObject.AddComponent<SpriteRenderer>();
        ball.tag = "Player";
        ball.enemyLayer = 1 << EnemyLayer;
        // Tuning runs after the components are added, so overrides that target the ball's fields
        // land on the finished object.
        Tune(ball);
        Tune(main.playerManager);
    }

    private static void AddWall(Transform wall, string tag, Vector2 size)
    {
        wall.tag = tag;
        wall.gameObject.AddComponent<BoxCollider2D>().size = size;
    }

    private static void SetUpManagers(MainManager main)
    {
        // One collection per AudioID value, each holding a single clip named after the id, so
        // every id has a clip.
        foreach (AudioID id in Enum.GetValues(typeof(AudioID)))
        {
            SoundCollection sound = new SoundCollection { audioID = id };
            sound.audioClipList.Add(new AudioClip(id.ToString()));
            main.soundManager.soundList.soundCollection.Add(sound);
        }
        main.soundManager.sfxSourcePrefab = Prefab<AudioSource>("SfxSource").gameObject;

        main.playerManager.flavorTextPrefab = Prefab<FlavorTextScript>("FlavorText").gameObject;

        // The in-game coin template is a collider plus a sprite renderer, tagged "Coin".
        GameObject coin = Prefab<CircleCollider2D>("Coin", typeof(SpriteRenderer)).gameObject;
        coin.tag = "Coin";
        main.coinManager.coinInGameObject = coin;
        // Blanks filled in for templates that carry a script go, so they never run in the scene.
        UnityEngine.Object.Destroy(main.coinManager.coinUIObject.gameObject);
        main.coinManager.coinUIObject = Prefab<CoinUIScript>("CoinUI", typeof(Image));

        main.enemyManager.enemySettings = LoadEnemySettings();
        main.enemyManager.enemyDeathParticle = Prefab<DestroyParticle>("EnemyDeathParticle", typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        CharacterSettings characters = LoadSettings<CharacterSettings>("Characters.json");
        foreach (CharacterData character in characters.charDataList)
        {
            character.charSprite = new Sprite(character.charName);
            character.podParticle = Prefab<ParticleSystem>(character.charName + " Pod").gameObject;
        }
        main.characterManager.charSetting = characters;

        // Each array element is populated into its own new AchievementData and added to the list
        // in file order.
        foreach (JToken achievement in JArray.Parse(ReadSettings("Achievements.json")))
        {
            AchievementData data = ScriptableObject.CreateInstance<AchievementData>();
            JsonConvert.PopulateObject(achievement.ToString(), data);
            main.achievementManager.achievementDataList.Add(data);
        }

        main.planetManager.planetPrefab = Prefab<PlanetScript>("Planet", typeof(SpriteRenderer)).gameObject;
        // Creates three sprites named "Asteroid 1" to "Asteroid 3".
        for (int i = 1; i <= 3; i++)
        {
            main.planetManager.asteroidSprites.Add(new Sprite("Asteroid " + i));
        }

        PowerUpSetting powerUps = LoadSettings<PowerUpSetting>("PowerUps.json");
        powerUps.Shield_Prefab = Prefab<PowerUp_Shield>("Shield").gameObject;
        PowerUp_ChainLightning lightning = Prefab<PowerUp_ChainLightning>("ChainLightning");
        lightning.lineRendererPrefab = Prefab<LineRenderer>("LightningLine", typeof(LineRendererScroller));
        powerUps.ChainLightning_Prefab = lightning.gameObject;
        powerUps.ShatterRock_Prefab = Prefab<PowerUp_ShatterRock>("ShatterRock").gameObject;
        powerUps.SuperNova_Prefab = Prefab<PowerUp_SuperNova>("SuperNova").gameObject;
        StraightProjectile shard = Prefab<StraightProjectile>("ShatterRockShard", typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(SpriteRenderer));
        // Kinematic, because StraightProjectile moves the shard by changing its position itself.
        shard.GetComponent<Rigidbody2D>().isKinematic = true;
        powerUps.StraightProjectile_Prefab = shard.gameObject;
        main.powerUpManager.mPowerUpSettings = powerUps;
    }

    /// <summary>
    /// Each enemy entry names its script and the numbers of its prefab.
    /// </summary>
    private static EnemySettings LoadEnemySettings()
    {
        // The file is read twice. The typed pass fills the settings, and the raw pass reaches each
        // entry's "prefab" object. Entry i is paired with enemyDataList[i], so both must keep the
        // same order and count.
        EnemySettings settings = LoadSettings<EnemySettings>("Enemies.json");
        JArray entries = (JArray)JObject.Parse(ReadSettings("Enemies.json"))["enemyDataList"];
        for (int i = 0; i < entries.Count; i++)
        {
            JObject prefab = (JObject)entries[i]["prefab"];
            // The "script" string names the EnemyScript class to attach to this enemy's template.
            Type script = Type.GetType((string)prefab["script"]);
            GameObject go = new GameObject(settings.enemyDataList[i].enemyType.ToString(), script, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(SpriteRenderer));
            go.transform.SetParent(_prefabs, false);
            go.layer = EnemyLayer;
            go.GetComponent<Rigidbody2D>().isKinematic = true;

            EnemyScript enemy = (EnemyScript)go.GetComponent(script);
            enemy.myCollider = go.GetComponent<CircleCollider2D>();
            enemy.mySpriteRenderer = go.GetComponent<SpriteRenderer>();
            // The prefab's numbers fill the enemy's fields after the collider and renderer are
            // set; FillReferences then supplies the remaining references.
            JsonConvert.PopulateObject(prefab.ToString(), enemy);
            Engine.FillReferences(enemy);
            settings.enemyDataList[i].enemyPrefab = go;
        }
        return settings;
    }

    private static void SetUpUI(UIManager ui, PowerUpSetting powerUps)
    {
        // Sizes the canvas to the screen, so screen fractions map onto the whole UI.
        ui.mainCanvas.sizeDelta = new Vector2(Screen.width, Screen.height);

        // Buttons and texts that the panels show and hide through a holder sit in it.
        PromptPanel prompt = ui.promptPanel;
        prompt.closeButton.transform.SetParent(prompt.infoButtonHolder.transform);
        prompt.declineButton.transform.SetParent(prompt.comfirmButtonHolder.transform);
        prompt.acceptButton.transform.SetParent(prompt.comfirmButtonHolder.transform);
        prompt.promptText.transform.SetParent(prompt.promptPanel.transform);
        prompt.infoText.transform.SetParent(prompt.otherPanel.transform);
        // Hides the text used only for measuring height.
        prompt.textHeightGetter.SetTextAlpha(0f);
        ui.gachaPanel.comfirmButton.transform.SetParent(ui.gachaPanel.comfirmButtonRect);
        ui.gachaPanel.refundButton.transform.SetParent(ui.gachaPanel.refundButtonRect);

        ui.characterPanel.charItemPrefab = Prefab<CharItemPanel>("CharItem").gameObject;
        ui.characterPanel.scrollRect.content = ui.characterPanel.charListHolder.rectTransform;
        ui.shopPanel.shopItemPrefab = Prefab<ShopItemPanel>("ShopItem").gameObject;
        ui.creditPanel.creditSetting = LoadSettings<CreditSettings>("Credits.json");
        UnityEngine.Object.Destroy(ui.creditPanel.creditItemPrefab.gameObject);
        ui.creditPanel.creditItemPrefab = Prefab<CreditItem>("CreditItem");

        // Adds two offer items, named gameOverItem0 and gameOverItem1.
        for (int i = 0; i < 2; i++)
        {
            ui.gameOverPanel.gameOverItemList.Add(Child<GameOverItemPanel>(ui.gameOverPanel.transform, "gameOverItem" + i));
        }

        // One star holder per power-up, as many stars as it needs charges.
        int[] charges =
        {
            powerUps.GetPowerUpShieldInfo(0).TriggerCondition,
            powerUps.GetPowerUpChainLightningInfo(0).TriggerCondition,
            powerUps.GetPowerUpShatterRockInfo(0).TriggerCondition,
            powerUps.SuperNova_Prefab.GetComponent<PowerUp_SuperNova>().triggerCondition,
        };
        LineRenderer starLine = Prefab<LineRenderer>("StarLine");
        PowerUpPanel powerUpPanel = ui.ingamePanel.powerUpPanel;
        // Makes four holders, in PowerUpType order 0 to 3, so PowerUpPanel can index holders by
        // type. A charge count of 3 gives Star0 to Star2 at x = 0, 60 and 120.
        for (int type = 0; type < charges.Length; type++)
        {
            PowerUpStarHolder holder = Child<PowerUpStarHolder>(powerUpPanel.transform, (PowerUpType)type + "Stars");
            holder.starLinePrefab = starLine;
            for (int i = 0; i < charges[type]; i++)
            {
                PowerUpStar star = Child<PowerUpStar>(holder.transform, "Star" + i, typeof(Image));
                star.starRect.anchoredPosition = new Vector2(i * 60f, 0f);
                holder.starRectList.Add(star);
            }
            powerUpPanel.starHolderList.Add(holder);
        }
    }

    private static T Prefab<T>(string name, params Type[] others) where T : Component
    {
        return Child<T>(_prefabs, name, others);
    }

    /// <summary>
    /// Creates the object with the extra components and parents it without keeping world position.
    /// It then adds T, applies the tuning, and finally fills the references.
    /// </summary>
    private static T Child<T>(Transform parent, string name, params Type[] others) where T : Component
    {
        GameObject go = new GameObject(name, others);
        go.transform.SetParent(parent, false);
        T component = go.AddComponent<T>();
        Tune(component);
        Engine.FillReferences(component);
        return component;
    }

    private static void Tune(Component component)
    {
        // Looks up the exact runtime class name; a class with no entry keeps its default values.
        JToken numbers = _tuning[component.GetType().Name];
        if (numbers != null)
        {
            JsonConvert.PopulateObject(numbers.ToString(), component);
        }
    }

    private static T LoadSettings<T>(string file) where T : ScriptableObject
    {
        T settings = ScriptableObject.CreateInstance<T>();
        JsonConvert.PopulateObject(ReadSettings(file), settings);
        return settings;
    }

    private static string ReadSettings(string file)
    {
        // Reads from the Settings folder next to the executable; a missing file throws.
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Settings", file));
    }
}
