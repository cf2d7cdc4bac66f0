using System;
using UnityEngine;
namespace CompleteProject
{
    /// <summary>
    /// Brings the local player into the online arena: its prefab is network-instantiated at the
    /// spawner of its place in the room, so every client spawns only its own player.
    /// </summary>
    public class PlayerSpawnerOnline : MonoBehaviour
    {
        // Photon instantiates by name, so this prefab must be registered under its own name.
        public GameObject PlayerPrefab;

        private void Awake()
        {
            int place = Array.IndexOf(PhotonNetwork.playerList, PhotonNetwork.player) + 1;
            Transform spawner = GameObject.Find("Player" + place + "Spawner").transform;

            GameObject spawnedPlayer = PhotonNetwork.Instantiate(PlayerPrefab.name, spawner.position, spawner.rotation, 0);
            // Spell2 and Spell4 are parented to ShootDirectionObject so they follow the player.
            spawnedPlayer.GetComponentInChildren<PlayerShootingOnline>().ShootDirectionObject = spawnedPlayer;
        }
    }
}
