/*
 * Gives the player a shield for a set time. The object attaches to the player,
 * TriggerPowerUpEffect turns the shield on through PlayerManager, and UpdatePowerUp counts down
 * while the shield holds. The power-up ends on timeout or as soon as PlayerManager reports no
 * shield, and KillPowerUp turns the shield status off.
 */
using UnityEngine;

public class PowerUp_Shield : PowerUpScript {

    private float _ShieldDuration;
    public float ShieldDuration {
        get { return _ShieldDuration; }
    }

    public override void InitPowerUp(PowerUpType type) {
        base.InitPowerUp(type);

        PowerUp_Shield_Info shieldInfo = PowerUpManager.instance.mPowerUpSettings.GetPowerUpShieldInfo(0);

        SetTriggerCondition(shieldInfo.TriggerCondition);
        _ShieldDuration = shieldInfo.ShieldDuration;

        transform.SetParent(PlayerManager.instance.player.transform);
        // Vector3.back places the shield one unit along -z from the player's origin.
        transform.localPosition = Vector3.back;
    }

    protected override void UpdatePowerUp() {
        if (PlayerManager.instance.hasShield) {
            _ShieldDuration -= Time.deltaTime;
            if (_ShieldDuration <= 0f) {
                SoundManager.instance.PlayOneShotAudio(AudioID.SHIELD_POWER_OFF);

                KillPowerUp();
            }
        } else {
            // Anything that clears hasShield ends the power-up on the next update, with the same
            // off sound.
            SoundManager.instance.PlayOneShotAudio(AudioID.SHIELD_POWER_OFF);
            KillPowerUp();
        }
    }

    protected override void TriggerPowerUpEffect() {
        SoundManager.instance.PlayOneShotAudio(AudioID.SHIELD_POWER_ON);
        PlayerManager.instance.SetShieldStatus(true);
    }

    public override void KillPowerUp() {
        // The status is cleared after the base teardown; the off sound is played only by
        // UpdatePowerUp, not here.
        base.KillPowerUp();
        PlayerManager.instance.SetShieldStatus(false);
    }
}
