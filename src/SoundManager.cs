/*
 * Plays sound effects and music from a table keyed by AudioID, which InitManager builds from
 * SoundSettings. Short effects go through the shared sfxSource. Callers that need a sound of their
 * own take a pooled AudioSource with GetAudioSource(id) and hand it back with PoolAudioSource.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour {
    public static SoundManager instance;

    public AudioSource sfxSource;
    public AudioSource bgmSource;

    [Space]
    public GameObject sfxSourcePrefab;

    [Space]
    public AudioClip bgmClip;

    [Space]
    public SoundSettings soundList;

    [Header("Settings")]
    public bool showDebug;

    /// <summary>
    /// A source whose object is inactive counts as free; there is no separate free list.
    /// </summary>
    private List<AudioSource> _audioSourcePool = new List<AudioSource>();
    private Dictionary<AudioID, SoundCollection> _audioTable = new Dictionary<AudioID, SoundCollection>();

    // ***** PUBLIC METHODS ******
    public void InitManager() {
        instance = this;

        for (int index = 0; index < soundList.soundCollection.Count; index++) {
            // On a duplicate AudioID, the first collection in the list is kept.
            if (!_audioTable.ContainsKey(soundList.soundCollection[index].audioID)) {
                _audioTable.Add(soundList.soundCollection[index].audioID, soundList.soundCollection[index]);
            }
        }
    }

    public void MuteSound() {
        sfxSource.mute = true;
        bgmSource.mute = true;
    }

    public void UnmuteSound() {
        sfxSource.mute = false;
        bgmSource.mute = false;
    }

    public bool IsMuted() {
        // Reads only the music source; MuteSound and UnmuteSound always change both sources
        // together.
        return bgmSource.mute;
    }

    public void PlayOneShotAudio(AudioID id) {
        if (!_audioTable.ContainsKey(id)) {
            if (showDebug) {
                Debug.LogError("<b>Missing Key</b> : " + id);
            }
            return;
        }

        // Always plays the first clip of the collection.
        sfxSource.PlayOneShot(_audioTable[id].audioClipList[0]);
    }

    public void PlayBGM() {
        bgmSource.clip = bgmClip;
        bgmSource.loop = true;
        bgmSource.Play();
    }

    public AudioSource GetAudioSource(AudioID id) {
        AudioSource output = GetAudioSource();
        output.gameObject.SetActive(true);

        // Mute is copied once at hand-out, so later MuteSound calls do not reach sources already
        // given out.
        output.mute = sfxSource.mute;
        output.clip = _audioTable[id].audioClipList[0];
        // Stopped so the caller decides when it plays.
        output.Stop();

        return output;
    }

    public void PoolAudioSource(AudioSource asource) {
        // Deactivating marks the source free for the next GetAudioSource.
        asource.gameObject.SetActive(false);
    }

    // ***** INSTANCE METHODS ******
    private AudioSource GetAudioSource() {
        for (int index = 0; index < _audioSourcePool.Count; index++) {
            if (!_audioSourcePool[index].gameObject.activeInHierarchy) {
                return _audioSourcePool[index];
            }
        }

        // No free source was found, so the pool grows by one, parented to this manager.
        GameObject asourceGO = Instantiate(sfxSourcePrefab, this.transform);
        AudioSource asource = asourceGO.GetComponent<AudioSource>();
        
        _audioSourcePool.Add(asource);

        return asource;
    }
}
