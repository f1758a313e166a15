/*
 * Asset listing every character, loaded from Characters.json by GameScene.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterSettings", menuName = "Settings/Character", order = 2)]
public class CharacterSettings : ScriptableObject
{
    public List<CharacterData> charDataList = new List<CharacterData>();
}
