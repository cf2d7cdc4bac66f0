/*
 * A component whose Start and Update callbacks currently do no work.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        
    }
}
