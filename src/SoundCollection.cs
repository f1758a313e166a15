/*
 * The clips for one AudioID; GameScene adds one named clip per id.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SoundCollection
{
    public AudioID audioID;
    public List<AudioClip> audioClipList = new List<AudioClip>();
}
