/*
 * Spawns one player per slot in Awake. For slot i it places a spawn effect and a copy of the
 * chosen character prefab at the scene object "Player{i+1}Spawner", taking its rotation too. It
 * then copies the slot's input device, index and name from Static into the movement, health and
 * shooting components. Each instance is renamed "Player{i+1}" so that later lookups by name find
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace CompleteProject
{
    public class PlayerSpawner : MonoBehaviour
    {

        public GameObject PlayerPrefab;
        public GameObject SpawnVFX;
        public List<GameObject> Player = new List<GameObject>();
        private void Awake()
        {
            //Create Players depending on the Static.Players amount
            for (int i = 0; i < Static.Players; i++)
            {
                GameObject spawnedVFX = Instantiate(SpawnVFX);

                spawnedVFX.transform.position = GameObject.Find("Player" + (i + 1) + "Spawner").transform.position;

                // Static.PlayerPrefab[i] holds the skin index chosen on the selection screen, so
                // the Player list needs an entry for each skin. For example, skin 2 spawns
                // Player[2].
                GameObject spawnedPlayer = Instantiate(Player[Static.PlayerPrefab[i]]);
                spawnedPlayer.transform.position = GameObject.Find("Player" + (i + 1) + "Spawner").transform.position;
                spawnedPlayer.transform.rotation = (GameObject.Find("Player" + (i + 1) + "Spawner").transform.rotation);

                spawnedPlayer.GetComponent<PlayerMovement>().Controllnumber = Static.usingInput[i];
                // PlayerMovement gets the zero-based slot index, which SetPlayerColor uses as its
                // key.
                spawnedPlayer.GetComponent<PlayerMovement>().PlayerNumber = i;
                
                

                spawnedPlayer.GetComponent<PlayerHealth>().Controllnumber = Static.usingInput[i];

                // Child 1 must carry PlayerShooting, and it is given the input device number
                // rather than the slot index.
                spawnedPlayer.transform.GetChild(1).GetComponent<PlayerShooting>().PlayerNumber = Static.usingInput[i];

                spawnedPlayer.GetComponent<PlayerHealth>().Name = Static.PlayerNames[i];
                spawnedPlayer.name = "Player" + (i + 1);
            }
        }



    }

}
