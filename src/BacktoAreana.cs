using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BacktoAreana : MonoBehaviour
{
    public LevelChanger levelchanger;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(BacktoArena());
    }

    /// <summary>
    /// Fades to build index 7 three seconds after this object starts.
    /// </summary>
    IEnumerator BacktoArena()
    {
        yield return new WaitForSeconds(3f);
       levelchanger.FadeToLevel(7);
    }
}
