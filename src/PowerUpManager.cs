/*
 * Cycles power-ups during play. It keeps one power-up ready as mCurrentPowerUp while collected
 * charges fill its bar, and when LateUpdate sees the count reach its TriggerCondition it activates
 * that power-up, prepares the next one and zeroes the charges. The next type is drawn at random
 * from the types not among the last two used. Objects come from a pool per type that creates
 * instances on demand. It also fires rings of shatter rock projectiles from the player and places
 * the shared particle effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
    public static PowerUpManager instance;
    public PowerUpSetting mPowerUpSettings;
    [Space(10)]
    public ParticleSystem lightningParticle;
    public ParticleSystem shatterParticle;
    public ParticleSystem starDrawerParticle;
    [Space(10)]
    public PowerUpScript mCurrentPowerUp;
    private int _chargeCount;
    public int curCharges => _chargeCount;
    /// <summary>
    /// Holds at most the two most recently chosen types, which GetNextPowerUpType excludes.
    /// </summary>
    private List<PowerUpType> _previousPowerUpList = new List<PowerUpType>();
    public List<StraightProjectile> shatterRocks = new List<StraightProjectile>();
    /// <summary>
    /// Pooled objects are never removed from their list. An inactive object counts as free for
    /// reuse.
    /// </summary>
    private Dictionary<PowerUpType, List<PowerUpScript>> _powerUpPool = new Dictionary<PowerUpType, List<PowerUpScript>>();
    public PowerUpType type;
    /// <summary>
    /// InitManager clears this flag, so the fixed type field is used only if the flag is set true
    /// afterwards.
    /// </summary>
    public bool EditorSelectType;

    public void InitManager()
    {
        instance = this;
        EditorSelectType = false;
        starDrawerParticle.Stop();
    }

    public void ResetManager()
    {
        // Null on the first reset, since the first power-up is created at the end of this method.
        if (mCurrentPowerUp != null)
        {
            mCurrentPowerUp.KillPowerUp();
        }
        UIManager.instance.ingamePanel.ResetPowerUpPanel();
        _previousPowerUpList.Clear();
        KillShatterRock();
        _chargeCount = 0;
        mCurrentPowerUp = SpawnNewPowerUp();
    }

    private void LateUpdate()
    {
        // LateUpdate can run before InitManager sets the instance. The check skips those frames.
        if (instance == null)
        {
            return;
        }
        if (LevelManager.instance.gameState != GameState.PLAYING)
        {
            return;
        }

        // Checked in LateUpdate so charges collected during this frame's Update trigger in the
        // same frame. The finished power-up is activated before the next one takes its place.
        if (_chargeCount >= mCurrentPowerUp.TriggerCondition)
        {
            PlayerManager.instance.ShowPowerUpText(mCurrentPowerUp.powerUpType);
            mCurrentPowerUp.gameObject.SetActive(true);
            mCurrentPowerUp.Trigger(true);
            mCurrentPowerUp = SpawnNewPowerUp();
            _chargeCount = 0;
        }
    }

    public PowerUpScript SpawnNewPowerUp()
    {
        PowerUpType getPowerType = PowerUpType.Shield;
        if (!EditorSelectType)
        {
            getPowerType = GetNextPowerUpType();
        }
        else
        {
            getPowerType = type;
        }
        _previousPowerUpList.Add(getPowerType);
        // Drops the oldest entry, keeping only the last two types chosen.
        if (_previousPowerUpList.Count > 2)
        {
            _previousPowerUpList.Remove(_previousPowerUpList[0]);
        }
        PowerUpScript tempScript = GetPowerUpObject(getPowerType);
        tempScript.InitPowerUp(getPowerType);
        mCurrentPowerUp = tempScript;

        // SuperNova is placed at (0, 0, 5) and Shield is not placed at all. Every other type
        // starts at the player's position.
        if (getPowerType == PowerUpType.SuperNova)
        {
            tempScript.SpawnPowerUp(Vector3.forward * 5f);
        }
        else
        {
            if (getPowerType != PowerUpType.Shield)
            {
                tempScript.SpawnPowerUp(PlayerManager.instance.player.transform.position);
            }
        }
        UIManager.instance.ingamePanel.SetUpPowerBar(getPowerType);

        return tempScript;
    }

    /// <summary>
    /// Tries the first four enum values in order and keeps those not among the last two used.
    /// Example: if values 0 and 2 were used last, the result is 1 or 3 with equal chance.
    /// </summary>
    public PowerUpType GetNextPowerUpType()
    {
        List<PowerUpType> tempTypeList = new List<PowerUpType>();
        for(int i = 0; i < 4; i ++)
        {
            bool canAdd = true;
            for(int index = 0; index < _previousPowerUpList.Count; index++)
            {
                if(_previousPowerUpList[index] == (PowerUpType)i)
                {
                    canAdd = false;
                }
            }
            if(canAdd)
            {
                tempTypeList.Add((PowerUpType)i);
            }
        }
        return tempTypeList[Random.Range(0, tempTypeList.Count)];
    }

    private PowerUpScript GetPowerUpObject(PowerUpType type)
    {
        // Returns the free object without taking it out of the list, so it is still found there
        // later.
        if (_powerUpPool.ContainsKey(type))
        {
            for(int i = 0; i < _powerUpPool[type].Count; i++)
            {
                if(!_powerUpPool[type][i].gameObject.activeInHierarchy)
                {
                    return _powerUpPool[type][i];
                }
            }
        }

        return CreateNewPowerUpObject(type);
    }

    /// <summary>
    /// Maps the type to its prefab in the settings, registers the instance in that type's pool and
    /// returns it inactive.
    /// </summary>
    private PowerUpScript CreateNewPowerUpObject(PowerUpType type)
    {
        GameObject tempObject = null;
        if (type == PowerUpType.Shield)
        {
            tempObject = Instantiate(mPowerUpSettings.Shield_Prefab);
        }
        else if (type == PowerUpType.ChainLightning)
        {
            tempObject = Instantiate(mPowerUpSettings.ChainLightning_Prefab);
        }
        else if (type == PowerUpType.ShatterRock)
        {
            tempObject = Instantiate(mPowerUpSettings.ShatterRock_Prefab);
        }
        else if (type == PowerUpType.SuperNova)
        {
            tempObject = Instantiate(mPowerUpSettings.SuperNova_Prefab);
        }
        PowerUpScript tempScript = tempObject.GetComponent<PowerUpScript>();

        if (!_powerUpPool.ContainsKey(type))
        {
            _powerUpPool.Add(type, new List<PowerUpScript>());
        }

        _powerUpPool[type].Add(tempScript);

        tempObject.gameObject.SetActive(false);

        return tempScript;
    }

    public void CollectedPowerUpCharges()
    {
        _chargeCount++;
        UIManager.instance.ingamePanel.UpdatePowerUpIndicator();
    }

    public void SpawnRockShatterProjectile(int amount, int speed, float duration)
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.SCATTER_POWER);

        // The ring is spread evenly from a random start angle in radians. Example: amount 4 gives
        // a step of about 1.571 rad, so the rocks fly 90 degrees apart.
        float angleStep = (2.0f * Mathf.PI)/ amount;
        float randAngle = Random.Range(0, 15f);
        
        for (int i = 0; i < amount; i++)
        {

            Vector2 direction = Vector2.zero;
            direction.x = Mathf.Cos(randAngle);
            direction.y = Mathf.Sin(randAngle);

            // Existing projectiles are reused by index and only the shortfall is instantiated, so
            // the list grows to the largest amount ever fired.
            if(i < shatterRocks.Count)
            {
                shatterRocks[i].gameObject.transform.position = PlayerManager.instance.player.transform.position;
                shatterRocks[i].SetUp(direction.normalized, speed, duration);
                shatterRocks[i].gameObject.SetActive(true);
            }
            else
            {
                GameObject rockObject = Instantiate(mPowerUpSettings.StraightProjectile_Prefab, PlayerManager.instance.player.transform.position, Quaternion.identity);
                shatterRocks.Add(rockObject.GetComponent<StraightProjectile>());
                rockObject.GetComponent<StraightProjectile>().SetUp(direction.normalized, speed, duration);
            }

            randAngle += angleStep;
        }
    }

    /// <summary>
    /// Hides every active projectile without removing it, so later volleys can reuse it.
    /// </summary>
    private void KillShatterRock()
    {
        for(int i = 0; i < shatterRocks.Count; i++)
        {
            if(shatterRocks[i].gameObject.activeInHierarchy)
            {
                shatterRocks[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A single shared particle system is moved and replayed, so a new call restarts the effect at
    /// the new position.
    /// </summary>
    public void PlayLightningParticle(Vector3 pos)
    {
        lightningParticle.transform.position = pos;
        lightningParticle.Play();
    }

    public void PlayShatterParticle(Vector3 pos)
    {
        shatterParticle.transform.position = pos;
        shatterParticle.Play();
    }


}
