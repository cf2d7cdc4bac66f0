/*
 * Fifteen real-time seconds after the credits start, sets the interface controller's clip to the
 * assigned track and plays it. It also stops the music manager's background music. The realtime
 * wait ignores the time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreditsMenu : MonoBehaviour
{

    public AudioClip shootingmemes;

    void Start()
    {
        StartCoroutine(bringthemusic());
    }

    IEnumerator bringthemusic()
    {
        yield return new WaitForSecondsRealtime(15);
        GameObject.Find("InterfaceController").GetComponent<AudioSource>().clip = shootingmemes;
        GameObject.Find("InterfaceController").GetComponent<AudioSource>().Play();
        GameObject.Find("Musicmanager").GetComponent<MusicManager>().StopMusic();

    }
}
