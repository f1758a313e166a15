/*
 * Asset holding every sound collection; GameScene adds one per AudioID value.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SoundSettings", menuName = "Settings/Sound", order = 4)]
public class SoundSettings : ScriptableObject
{
    public List<SoundCollection> soundCollection = new List<SoundCollection>();
}
