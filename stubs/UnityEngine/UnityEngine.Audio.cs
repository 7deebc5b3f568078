// Stands in for the Unity engine's audio mixer type that the scripts declare.
namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object { }
}
