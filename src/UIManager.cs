/*
 * Owns every UI panel and tracks which screen is active, so the Android back key reaches the right
 * panel. InitManager sets the instance, StartManager initialises the panels, and ShowMainMenu
 * opens the main menu and turns on back-key handling. The gacha and prompt Show methods set
 * curUIState before opening their panel, and HandleAndroidBackButton routes Escape by that state.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class UIManager : MonoBehaviour {
    public static UIManager instance;

    // UI Metrics
    public MainMenuPanel mainMenuPanel;
    public InGamePanel ingamePanel;
    public GameOverPanel gameOverPanel;
    public PausePanel pausePanel;
    public SettingPanel settingPanel;
    public CurrencyPanel currencyPanel;
    public RevivePanel revivePanel;
    public CountdownPanel countdownPanel;
    public ShopPanel shopPanel;
    public CharacterPanel characterPanel;
    public CreditPanel creditPanel;
    public PromptPanel promptPanel;
    public GachaPanel gachaPanel;
    public CoinRewardPanel coinRewardPanel;
    public TutorialPanel tutorialPanel;

    [Space]
    public RectTransform mainCanvas;

    [Space]
    private UIState _curUIState;
    public UIState curUIState {
        get { return _curUIState; }
        // The previous state is recorded only on a real change, so setting the same state twice
        // keeps the older value.
        set {
            if (_curUIState == value) { return; }
            _prevUIState = _curUIState;
            _curUIState = value;
        }
    }

    private UIState _prevUIState;

    /// <summary>
    /// Stays false until ShowMainMenu, so back presses on the title screen are ignored.
    /// </summary>
    private bool _started;

    public bool IsGachaing { get; set; }

    // ***** UNITY CALLBACKS ******
    void Update() {
        if (!_started) { return; }

        // Unity reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            HandleAndroidBackButton();
        }
    }

    // ***** INITIALIZATION ******
    public void InitManager() {
        instance = this;
        IsGachaing = false;
    }

    public void StartManager() {
        // Setup All Panel
        mainMenuPanel.InitializePanel();
        ingamePanel.InitializePanel();
        gameOverPanel.InitializePanel();
        pausePanel.InitializePanel();
        settingPanel.InitializePanel();
        currencyPanel.InitializePanel();
        revivePanel.InitializePanel();
        countdownPanel.InitializePanel();
        shopPanel.InitializePanel();
        characterPanel.InitializePanel();
        creditPanel.InitializePanel();
        promptPanel.InitializePanel();
        gachaPanel.InitializePanel();
        coinRewardPanel.InitializePanel();
        tutorialPanel.InitializePanel();
    }

    // ***** PUBLIC METHODS ******
    public void ShowTitleScreen() {
        // Opens the main menu without the currency panel and leaves back-key handling off.
        mainMenuPanel.ShowCharacter();
        mainMenuPanel.OpenPanel();
    }

    public void ShowMainMenu() {
        tutorialPanel.gameObject.SetActive(false);

        mainMenuPanel.ShowCharacter();
        currencyPanel.OpenPanel();
        mainMenuPanel.OpenPanel();
        _started = true;

        // Assigned directly instead of through curUIState, so the previous state is reset to MAIN
        // as well.
        _prevUIState = UIState.MAIN;
        _curUIState = UIState.MAIN;
    }

    public void OpenSettingPanel() {
        // The plain Open methods here do not change curUIState.
        settingPanel.OpenPanel();
    }

    public void OpenShopPanel() {
        shopPanel.OpenPanel();
    }

    public void OpenCharacterPanel() {
        characterPanel.OpenPanel();
    }

    public void StartCountdown(System.Action onCountdownDone, bool playReviveSound) {
        countdownPanel.StartCountdown(onCountdownDone, playReviveSound);
    }

    public void ShowCreditPage() {
        creditPanel.OpenPanel();
    }

    public void ShowGachaPage() {
        curUIState = UIState.GACHA;

        gachaPanel.OpenPanel();
    }

    public void ShowInfoPanel(string info, System.Action<bool> callback) {
        curUIState = UIState.INFO_PROMPT;

        promptPanel.SetUpPanel(PromptType.INFO, info, callback);
        promptPanel.OpenPanel();
    }

    public void ShowComfirmationPanel(string info, System.Action<bool> resCallback) {
        curUIState = UIState.COMFIRM_PROMPT;

        promptPanel.SetUpPanel(PromptType.COMFIRMATION, info, resCallback);
        promptPanel.OpenPanel();
    }

    public void ShowPromptPanel(string info, System.Action<bool> resCallback) {
        // DISABLED has no branch in HandleAndroidBackButton, so the back key does nothing while
        // this prompt is open.
        curUIState = UIState.DISABLED;

        promptPanel.SetUpPanel(PromptType.PROMPT, info, resCallback);
        promptPanel.OpenPanel();
    }

    public void ShowTutorial(int index, string text) {
        tutorialPanel.ShowTutorialPanel(index, text);
    }

    public void HideTutorial() {
        tutorialPanel.gameObject.SetActive(false);
    }

    // ***** INSTANCE METHODS ******
    void HandleAndroidBackButton() {
        // Each state routes to exactly one panel; a state with no branch, such as DISABLED, leaves
        // the back key unhandled.
        if (_curUIState == UIState.MAIN) { mainMenuPanel.TriggerAndroidBack(); return; }

        if (_curUIState == UIState.COMFIRM_PROMPT) { promptPanel.TriggerAndroidBack(); return; }
        if (_curUIState == UIState.INFO_PROMPT) { promptPanel.TriggerAndroidBack(); return; }

        if (_curUIState == UIState.SETTINGS) { settingPanel.TriggerAndroidBack(); return; }
        if (_curUIState == UIState.CHARACTER) { characterPanel.TriggerAndroidBack(); return; }
        if (_curUIState == UIState.SHOP) { shopPanel.TriggerAndroidBack(); return; }
        if (_curUIState == UIState.CREDITS) { creditPanel.TriggerAndroidBack(); return; }
        if (_curUIState == UIState.GACHA) { gachaPanel.TriggerAndroidBack(); return; }

        if (_curUIState == UIState.IN_GAME) { ingamePanel.TriggerAndroidBack(); return; }
        if (_curUIState == UIState.PAUSED) { pausePanel.TriggerAndroidBack(); return; }

        if (_curUIState == UIState.REVIVE) { revivePanel.TriggerAndroidBack(); return; }
        if (_curUIState == UIState.GAME_OVER) { gameOverPanel.TriggerAndroidBack(); return; }
    }
}
