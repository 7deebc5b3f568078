/*
 * Chooses background music by round. Every frame, Update compares GameController.round with the
 * clip on musicSource1 and swaps the clip only when they differ, so a track restarts once per
 * round change rather than every frame. If round is below 1, no branch matches and the clip from
 * Start plays on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{

    public AudioSource musicSource1;
    public AudioSource musicSource2;
    public AudioSource musicSource3;
    public AudioSource musicSource4;
    public AudioSource musicSource5;
    public AudioClip[] arrayTracks;

    public AudioMixerSnapshot snap1;
    public AudioMixerSnapshot snap2;
    public AudioMixerSnapshot snap3;
    public AudioMixerSnapshot snap4;
    public AudioMixerSnapshot snap5;

    public int musicSelector = 1;
    int i = 0;

    void Start()
    {

        // Round 1 uses index 1, and indices up to 5 are read, so arrayTracks needs at least six
        // entries.
        musicSource1.clip = arrayTracks[1];
        musicSource1.Play();
    }

    // Update is called once per frame
    void Update()
    {


        //Rock
        if (GameController.round == 1 && (musicSource1.clip != arrayTracks[1]))
        {

            musicSource1.Stop();
            musicSource1.clip = arrayTracks[1];
            musicSource1.Play();

        }

        //Dubstep
        else if (GameController.round == 2 && (musicSource1.clip != arrayTracks[2]))
        {

            musicSource1.Stop();
            musicSource1.clip = arrayTracks[2];
            musicSource1.Play();

        }

        //Circus
        else if (GameController.round == 3 && (musicSource1.clip != arrayTracks[3]))
        {

            musicSource1.Stop();
            musicSource1.clip = arrayTracks[3];
            musicSource1.Play();
        }

        //Surf
        else if (GameController.round == 4 && (musicSource1.clip != arrayTracks[4]))
        {

            musicSource1.Stop();
            musicSource1.clip = arrayTracks[4];
            musicSource1.Play();
        }
        //Final battle
        else if (GameController.round >= 5 && (musicSource1.clip != arrayTracks[5]))
        {

            // Every round from 5 upward keeps index 5, so later rounds don't change the music.
            musicSource1.Stop();
            musicSource1.clip = arrayTracks[5];
            musicSource1.Play();
        }
    }
    public int CambiaDeRonda()
    {
        // Always resets musicSelector to 1 and returns that value.
        musicSelector = 1;
        return musicSelector;
    }

}
