/*
 * Freezes all players for five seconds at the start of a round, then releases them. Start launches
 * a coroutine that waits for the end of the first frame, disables the arena event spawner, zeroes
 * each player's movement speed and turns off their shooting, then restores all of it after five
 * seconds. Players are found by the names "Player1" to "PlayerN", where N is Static.Players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CompleteProject
{

    public class Countdown : MonoBehaviour
    {
        public static List<int> roundswon = new List<int>();
        /// <summary>
        /// Holds only the speed read from the last player in the loop, and EnablePlayers gives that
        /// one value back to every player.
        /// </summary>
        private float initSpeed;
        // Start is called before the first frame update
        void Start()
        {

            StartCoroutine(Startcountdown());

        }
        private void DisablePlayers()
        {
            GameObject.Find("EventSpawner").GetComponent<ArenaEvents>().enabled = false;
            for (int i = 0; i < Static.Players; i++)
            {

                initSpeed = GameObject.Find("Player" + (i + 1)).GetComponent<PlayerMovement>().speed;
                GameObject.Find("Player" + (i + 1)).GetComponent<PlayerMovement>().speed = 0;
                GameObject.Find("Player" + (i + 1)).GetComponentInChildren<PlayerShooting>().enabled = false;
                
            }

        }

        private void EnablePlayers()
        {
            GameObject.Find("EventSpawner").GetComponent<ArenaEvents>().enabled = true;
            for (int i = 0; i < Static.Players; i++)
            {
                GameObject.Find("Player" + (i + 1)).GetComponent<PlayerMovement>().speed = initSpeed;
                
                GameObject.Find("Player" + (i + 1)).GetComponentInChildren<PlayerShooting>().enabled = true;
            }
        }

        IEnumerator Startcountdown()
        {
            // Waiting until the end of the first frame lets the players be in place before they
            // are looked up by name.
            yield return new WaitForEndOfFrame();
            DisablePlayers();
            // WaitForSeconds runs on scaled time, so a time scale of 0 holds the players frozen.
            yield return new WaitForSeconds(5f);
            EnablePlayers();
        }
    }
}
