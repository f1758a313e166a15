using UnityEngine;

/// <summary>
/// Base power-up: PowerUpManager picks it, shows its charge stars, and fires it once the charges
/// reach TriggerCondition; UpdatePowerUp then runs each frame of play until KillPowerUp.
/// </summary>
public abstract class PowerUpScript : MonoBehaviour
{
    public PowerUpType powerUpType;

    private int _triggerCondition;
    public int TriggerCondition
    {
        get { return _triggerCondition; }
    }

    private bool _triggered;

    protected virtual void Update()
    {
        if (!_triggered || LevelManager.instance.gameState != GameState.PLAYING)
        {
            return;
        }
        UpdatePowerUp();
    }

    public virtual void InitPowerUp(PowerUpType type)
    {
        powerUpType = type;
        _triggered = false;
    }

    public void SetTriggerCondition(int condition)
    {
        _triggerCondition = condition;
    }

    public void SpawnPowerUp(Vector3 spawnPos)
    {
        transform.position = spawnPos;
    }

    public void Trigger(bool trigger)
    {
        _triggered = trigger;
        if (trigger)
        {
            TriggerPowerUpEffect();
        }
    }

    /// <summary>
    /// Deactivating hands the object back to PowerUpManager's pool.
    /// </summary>
    public virtual void KillPowerUp()
    {
        _triggered = false;
        gameObject.SetActive(false);
    }

    protected abstract void UpdatePowerUp();
    protected abstract void TriggerPowerUpEffect();
}
