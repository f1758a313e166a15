/*
 * Pools two kinds of coin: world coins that the player picks up and UI coins that fly toward the
 * coin counter. Pools start with five world coins, grow when no inactive object is free, and never
 * shrink. PickUpCoin credits the player and statistics at once, hides the world coin, and sends a
 * UI coin whose completion delegate updates the displayed count. ResetManager clears everything
 * currently spawned.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    public static CoinManager instance;
    public GameObject coinInGameObject;
    public CoinUIScript coinUIObject;
    /// <summary>
    /// World coins currently active in play. Both lists only track spawned objects; the pools keep
    /// every instance.
    /// </summary>
    private List<GameObject> _spawnedCoinObject = new List<GameObject>();
    private List<CoinUIScript> _spawnedCoinUI = new List<CoinUIScript>();

    private List<GameObject> _coinPool = new List<GameObject>();
    private List<CoinUIScript> _coinUIPool = new List<CoinUIScript>();

    public void InitManager()
    {
        instance = this;
        PopulateCoinPool();
    }

    public void ResetManager()
    {
        ClearAllCoinsSpawned();
    }

    private void ClearAllCoinsSpawned()
    {
        for(int i = 0; i < _spawnedCoinObject.Count; i++)
        {
            // World coins go back to the pool simply by becoming inactive.
            _spawnedCoinObject[i].gameObject.SetActive(false);
        }

        for(int i = 0; i < _spawnedCoinUI.Count; i++)
        {
            // UI coins are ended through KillCoin instead of being deactivated directly.
            _spawnedCoinUI[i].KillCoin();
        }

        _spawnedCoinUI.Clear();
        _spawnedCoinObject.Clear();
    }

    private void PopulateCoinPool()
    {
        for (int i = 0; i < 5; i++)
        {
            SpawnNewCoinObject();
        }
    }

    public GameObject GetCoinObject()
    {
        for (int i = 0; i < _coinPool.Count; i++)
        {
            // A coin is free only when it is inactive in the hierarchy. The UI pool below checks
            // activeSelf instead.
            if(!_coinPool[i].activeInHierarchy)
            {
                return _coinPool[i];
            }
        }
        return SpawnNewCoinObject();
    }

    private GameObject SpawnNewCoinObject()
    {
        GameObject go = Instantiate(coinInGameObject);
        // Spawned inactive so that GetCoinObject sees it as free.
        go.SetActive(false);
        _coinPool.Add(go);
        return go;
    }

    public void SpawnNewCoin(Vector3 spawnPos)
    {
        GameObject goCoin = GetCoinObject();
        goCoin.SetActive(true);
        goCoin.transform.position = spawnPos;
        _spawnedCoinObject.Add(goCoin);
    }

    public void PickUpCoin(GameObject coinObj)
    {
        if(_spawnedCoinObject.Contains(coinObj))
        {
            _spawnedCoinObject.Remove(coinObj);
        }

        //Give the coin to the player
        PlayerManager.instance.PickUpCoins(1);
        GameplayStatisticManager.instance.AddCoinCollected(1);

        //Then spawn the UI coin
        CoinUIScript coin_UI = SpawnNewCoinUI(coinObj.transform.position);
        coin_UI.transform.SetParent(UIManager.instance.ingamePanel.transform);
        // SetParent keeps world scale by default, so the scale under the panel is reset to one.
        coin_UI.transform.localScale = Vector3.one;

        //Animate it toward the gui coin
        Vector3 target = Utility.SwitchToRectTransform(UIManager.instance.ingamePanel.coinRect, coin_UI.rect);

        coin_UI.InitCoin(1, 0.7f, 0f, target, 
            delegate 
            { 
                //Update the ingame coin text
                PlayerManager.instance.AddInGameDisplayCoins(1);
            }
        );

        // Hiding the world coin returns it to its pool.
        coinObj.gameObject.SetActive(false);
    }

    public void CheatCoins(Vector2 spawnPos)
    {
        // Uses the same credit and flight as PickUpCoin, but has no world coin and does not add to
        // the gameplay statistics.
        PlayerManager.instance.PickUpCoins(1);
        CoinUIScript coin_UI = SpawnNewCoinUI(spawnPos);
        coin_UI.transform.SetParent(UIManager.instance.ingamePanel.transform);
        coin_UI.transform.localScale = Vector3.one;
        Vector3 target = Utility.SwitchToRectTransform(UIManager.instance.ingamePanel.coinRect, coin_UI.rect);

        coin_UI.InitCoin(1, 0.7f, 0f, target,
            delegate
            {
                //Update the ingame coin text
                PlayerManager.instance.AddInGameDisplayCoins(1);
            }
        );
    }

    //---UI Version

    public void PoolCoinUI(CoinUIScript coin)
    {
        if(_spawnedCoinUI.Contains(coin))
        {
            _spawnedCoinUI.Remove(coin);
        }
        // Moving the coin back under the manager takes it out of the in-game panel before it is
        // deactivated.
        coin.transform.SetParent(this.transform);
        coin.gameObject.SetActive(false);
    }

    public CoinUIScript SpawnNewCoinUI(Vector3 spawnPos)
    {
        CoinUIScript UIcoin = GetCoinUI();
        UIcoin.gameObject.SetActive(true);
        UIcoin.transform.position = spawnPos;
        _spawnedCoinUI.Add(UIcoin);

        return UIcoin;
    }

    public CoinUIScript GetCoinUI()
    {
        for (int i = 0; i < _coinUIPool.Count; i++)
        {
            // Checks the coin's own active flag, so a coin under a hidden panel still counts as in
            // use.
            if (!_coinUIPool[i].gameObject.activeSelf)
            {
                return _coinUIPool[i];
            }
        }
        return CreateNewCoinUI();
    }

    private CoinUIScript CreateNewCoinUI()
    {
        GameObject go = Instantiate(coinUIObject.gameObject);
        go.SetActive(false);
        CoinUIScript coinUI = go.GetComponent<CoinUIScript>();
        _coinUIPool.Add(coinUI);
        return coinUI;
    }
}
