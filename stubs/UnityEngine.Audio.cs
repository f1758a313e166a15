// Stand-in for UnityEngine.Audio: named by a using only; the mixer type gives the namespace a home.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
