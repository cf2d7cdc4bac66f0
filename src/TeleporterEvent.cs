/*
 * Moves living players around a ring. On start it records which numbered players are alive and
 * shows tinted teleport particles on each of them. After three seconds it plays a sound and moves
 * each living player to the spot where the next living player stood.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleporterEvent : MonoBehaviour
{
    public GameObject particles;
    /// <summary>
    /// This list runs in step with possiblePositions: entry i holds the 1-based number of the
    /// player whose old spot player possiblePositions[i] moves to.
    /// </summary>
    List<int> newPosition = new List<int>();
    List<int> possiblePositions = new List<int>();
    public List<Color> color = new List<Color>();

    // Start is called before the first frame update
    void Start()
    {        
        // Objects named Player1 to PlayerN must exist for every N up to Static.Players.
        for (int i = 1; i <= Static.Players; i++)
        {
            if (GameObject.Find("Player" + i).GetComponent<CompleteProject.PlayerHealth>().alive == true)
            {
                possiblePositions.Add(i);
                newPosition.Add(0);
            }
        }
        Debug.Log("New Positions: " + possiblePositions.Count);
        
        Debug.Log("Players registerd for event: " + possiblePositions.Count);
        StartCoroutine(Teleportation());

    }

    void chooseNewLocation()
    {
        // Rotates the living list by one place. For living players 1, 3 and 4 this gives 3, 4 and
        // 1, so the last player takes the first player's spot. A lone survivor maps to itself.
        for(int i = 0; i < possiblePositions.Count; i++)
        {
            if (possiblePositions.Count -1 != i)
            {
                newPosition[i] = possiblePositions[i + 1];
            }
            else
            {
                newPosition[i] = possiblePositions[0];
            }
        }
    }

    void teleportplayers()
    { 
        List<Vector3> temppositions = new List<Vector3>();
       
        // All positions are read before anything moves, so each destination is where a player
        // stood before the swap, not a spot already changed in this loop.
        for (int i = 0; i < Static.Players; i++)
        {
            temppositions.Add(GameObject.Find("Player" + (i+1)).transform.position);
        }

        // Moves only the living players. Values are 1-based player numbers, hence the minus one.
        for (int i = 0; i < possiblePositions.Count; i++)
        {
            GameObject.Find("Player" + possiblePositions[i]).transform.position = temppositions[newPosition[i] - 1];
            Debug.Log("could do that (times) " + i + 1);
        }
    }

    IEnumerator Teleportation()
    {
        chooseNewLocation();
        TeleportVFX();
        yield return new WaitForSeconds(3f);

        GetComponent<AudioSource>().Play(); // Play stared Teleportation
        teleportplayers();
    }

    void TeleportVFX()
    {
        for (int i = 0; i < possiblePositions.Count; i++)
        {
            // Parenting the effect to the player makes it follow them during the wait.
            GameObject teleporter = Instantiate(particles, GameObject.Find("Player" + possiblePositions[i]).transform);
            teleporter.transform.localPosition = new Vector3(0, 0, 0);

            Color chosenColor;

            // The tint follows the destination player's color. Any unmatched name falls back to
            // color[0], so color needs at least five entries.
            switch (Static.ColorName[newPosition[i] - 1])
            {
                case "Sapphire":
                    chosenColor = color[0];
                    break;

                case "Emerald":
                    chosenColor = color[1];
                    break;

                case "Citrine":
                    chosenColor = color[2];
                    break;

                case "Ruby":
                    chosenColor = color[3];
                    break;

                case "Amethyst":
                    chosenColor = color[4];
                    break;

                default:
                    chosenColor = color[0];
                    break;
            }

            teleporter.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = chosenColor;
            teleporter.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = chosenColor;
        }
    }
}
