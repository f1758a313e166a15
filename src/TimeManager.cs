/*
 * Runs a brief slow-motion effect for near misses. SlowMotion drops the time scale to 0.05, and
 * FixedUpdate eases it back to 1, then counts and scores the near miss once the game is playing
 * and the tutorial is done.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
    public static TimeManager instance;

    private bool _isSlowMo;

    private float _slowdownFactor = 0.05f;
    private float _slowMoLength = 1f;

    // Use this for initialization
    public void InitManager() {
        instance = this;
    }

    void FixedUpdate() {
        if (!_isSlowMo) { return; }

        // Rises by unscaled time divided by _slowMoLength, so from 0.05 it takes about 0.95 real
        // seconds to reach 1.
        Time.timeScale += (1f / _slowMoLength * Time.unscaledDeltaTime);
        Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);

        // If the game is not PLAYING when the scale reaches 1, the flag stays set and the near
        // miss is counted later, once play resumes.
        if (Time.timeScale >= 1f && LevelManager.instance.gameState == GameState.PLAYING) {
            _isSlowMo = false;

            if (TutorialManager.instance.completedAllTutorial) {
                GameplayStatisticManager.instance.AddNearMissedCount(1);

                PlayerManager.instance.ShowRandomFlavorText();
                PlayerManager.instance.AddNearMissScore();
            }
        }
    }

    public void SlowMotion() {
        // In slow motion mode already..
        if (_isSlowMo) { return; }

        _isSlowMo = true;
        Time.timeScale = _slowdownFactor;
    }

    public void ResetManager() {
        // Clears slow motion without any near-miss reward.
        _isSlowMo = false;
        Time.timeScale = 1f;
    }
}
