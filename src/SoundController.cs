/*
 * Holds inspector-assigned clips; GameController publishes one instance statically, and humans
 * play its match, missMatch and showIcon clips.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{

    public AudioClip bgMusic1;
    public AudioClip bgMusic2;
    public AudioClip bgMusic3;
    public AudioClip bgMusic4;
    public AudioClip bgMusic5;
    public AudioClip match;
    public AudioClip missMatch;
    public AudioClip grab;
    public AudioClip showIcon;
}
