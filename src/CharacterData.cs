using UnityEngine;

/// <summary>
/// One rescuable character; charUniqueID 0 is the one every new game starts with.
/// </summary>
[System.Serializable]
public class CharacterData
{
    public int charUniqueID;
    public string charName;
    public string charInfo;
    public Sprite charSprite;
    public GameObject podParticle;
}
