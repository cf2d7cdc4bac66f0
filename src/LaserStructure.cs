/*
 * Runs an endless laser cycle over this object's children. It rolls four random child indices into
 * statues and waits for cooldown. It then switches on child 0 of each chosen child as a warning,
 * waits timeBeforTeaser, and plays the AudioSource. Next it swaps to child 1 for timeOfLasers
 * before switching that off and rolling again. The structures list only supplies the range of the
 * roll, so it must not hold more entries than this object has children, and each chosen child
 * needs at least two children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Laserstructure : MonoBehaviour
{

    public List<int> statues;
    public float timeBeforTeaser;
    public float timeOfLasers;
    public float cooldown;

    [SerializeField]
    private List<GameObject> structures;

    public int damage;
    public float timebetweenDamage;

    // Use this for initialization
    void Start ()
    {
        rollnumber();
    }

    void rollnumber()
    {
        // Writes indices 0 to 3 in place, so statues must already hold at least four entries.
        // Rolls can repeat, which lights fewer than four distinct statues.
        for (int i = 0;  i <= 3; i++)
        {
            statues[i] = Random.Range(0, structures.Count);
        }



        // The coroutine calls rollnumber only after finishing, so one cycle ends before the next
        // starts and they never overlap.
        StartCoroutine(chooseStatueandFire());

    }

    IEnumerator chooseStatueandFire()
    {
        yield return new WaitForSeconds(cooldown);
       
        gameObject.transform.GetChild(statues[0]).transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(statues[1]).transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(statues[2]).transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(statues[3]).transform.GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(timeBeforTeaser);

        // Needs an AudioSource on this same GameObject.
        GetComponent<AudioSource>().Play();

        gameObject.transform.GetChild(statues[0]).transform.GetChild(0).gameObject.SetActive(false);
        gameObject.transform.GetChild(statues[1]).transform.GetChild(0).gameObject.SetActive(false);
        gameObject.transform.GetChild(statues[2]).transform.GetChild(0).gameObject.SetActive(false);
        gameObject.transform.GetChild(statues[3]).transform.GetChild(0).gameObject.SetActive(false);

        gameObject.transform.GetChild(statues[0]).transform.GetChild(1).gameObject.SetActive(true);
        gameObject.transform.GetChild(statues[1]).transform.GetChild(1).gameObject.SetActive(true);
        gameObject.transform.GetChild(statues[2]).transform.GetChild(1).gameObject.SetActive(true);
        gameObject.transform.GetChild(statues[3]).transform.GetChild(1).gameObject.SetActive(true);

        yield return new WaitForSeconds(timeOfLasers);

        gameObject.transform.GetChild(statues[0]).transform.GetChild(1).gameObject.SetActive(false);
        gameObject.transform.GetChild(statues[1]).transform.GetChild(1).gameObject.SetActive(false);
        gameObject.transform.GetChild(statues[2]).transform.GetChild(1).gameObject.SetActive(false);
        gameObject.transform.GetChild(statues[3]).transform.GetChild(1).gameObject.SetActive(false);

        rollnumber();
    }
}
