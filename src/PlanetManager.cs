/*
 * Keeps planet objects in play, drawing them from a pool. StartManager puts three into play, and
 * each RemovePlanet call deactivates one, pools it and brings in zero to two replacements. Through
 * these two paths the count in play tops out at seven.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetManager : MonoBehaviour
{
   public static PlanetManager instance;

   public Transform levelHolder;
   public GameObject planetPrefab;
   [Space(10)]
   public List<Sprite> asteroidSprites = new List<Sprite>();
   public Sprite appleSprite;


   /// <summary>
   /// The pool holds only planets handed back through RemovePlanet, while _spawnedPlanet tracks the
   /// ones in play. A planet is in at most one of the two lists.
   /// </summary>
   private List<PlanetScript> _planetPool = new List<PlanetScript>();
   private List<PlanetScript> _spawnedPlanet = new List<PlanetScript>();

   public void InitManager()
   {
      instance = this;
   }

   public void StartManager()
   {
      for(int i = 0; i < 3; i++)
      {
         PlanetScript planetScript = GetNewPlanet();
         planetScript.InitPlanet();
      }
   }

   public PlanetScript GetNewPlanet()
   {
      PlanetScript newPlanet = GetPlanetObject();
      _spawnedPlanet.Add(newPlanet);
      return newPlanet;
   }

   /// <summary>
   /// Takes the first inactive pooled planet out of the pool. If there is none, it creates a new
   /// one.
   /// </summary>
   private PlanetScript GetPlanetObject()
   {
      for(int i = 0; i < _planetPool.Count; i++)
      {
         if(!_planetPool[i].gameObject.activeInHierarchy)
         {
            PlanetScript newPlanet = _planetPool[i];
            _planetPool.RemoveAt(i);
            return newPlanet;
         }
      }

      return CreateNewPlanetObject();
   }

   /// <summary>
   /// New planets start inactive under levelHolder at 0.35 scale, and only join the pool after
   /// their first RemovePlanet.
   /// </summary>
   private PlanetScript CreateNewPlanetObject()
   {
      GameObject newObject = Instantiate(planetPrefab);
      newObject.gameObject.SetActive(false);
      newObject.transform.SetParent(levelHolder);
      newObject.transform.localScale = Vector3.one * 0.35f;

      return newObject.GetComponent<PlanetScript>();
   }

   public Sprite GetRandomAsteroidSprite()
   {
      // Random.value above 0.98 gives the apple sprite in roughly 2% of calls. Otherwise an
      // asteroid sprite is picked uniformly.
      if(Random.value > 0.98f)
      {
         return appleSprite;
      }
      return asteroidSprites[Random.Range(0,asteroidSprites.Count)];
   }

   public void RemovePlanet(PlanetScript pScript)
   {
      _spawnedPlanet.Remove(pScript);
      _planetPool.Add(pScript);

      pScript.gameObject.SetActive(false);


      // Example: after a removal leaves 5 in play, 1 or 2 planets are added, giving 6 or 7.
      // Leaving 6 in play adds 0 or 1 instead, so the count stays at 6 or 7.
      int spawnCount = Random.value > 0.5f ? 1 : 2;
      if (_spawnedPlanet.Count > 5)
      {
         spawnCount = Random.value > 0.5f ? 0 : 1;
      }

      for(int i = 0; i < spawnCount; i++)
      {
         PlanetScript planetScript = GetNewPlanet();
         planetScript.InitPlanet();
      }
   }
}
