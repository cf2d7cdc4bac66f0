/*
 * Runs the room's waiting screen: lists the players and gives the master client the start button
 * and guests a ready toggle. Guests send their ready state by RPC to the master, which keeps the
 * ready count and IDs and enables start only when the count equals the number of players in the
 * room. Starting sends an RPC to all clients, and each one loads level 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class waitingRoom : MonoBehaviour
{
    public Button startButton;
    public Button readyButton;
    public Button unreadyButton;
    public Button instanzinPlayerButton;
    public Text roomname;

    /// <summary>
    /// Meaningful on the master, which starts it at 1 for itself; guest RPCs raise and lower it.
    /// </summary>
    private int readyPlayers;
    /// <summary>
    /// The IDs of the guests counted as ready.
    /// </summary>
    private List<int> readyIDs = new List<int>();


    // Use this for initialization
    void Start()
    {
        listplayers();

        roomname.GetComponent<Text>().text = "Room: " + PhotonNetwork.room.Name;

        if (!PhotonNetwork.isMasterClient)
        {
            startButton.gameObject.SetActive(false);
            readyButton.gameObject.SetActive(true);
        }
        else
        {
            startButton.gameObject.SetActive(true);
            readyButton.gameObject.SetActive(false);
            // With three players, the master plus two ready guests gives 3, which matches the
            // player list and enables start.
            readyPlayers = 1;
        }
    }


    private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        listplayers();
        roomname.GetComponent<Text>().text = "Room: " + PhotonNetwork.room.Name;
        // A newcomer isn't ready yet, so the master rechecks and disables start; each client sends
        // this RPC, and repeated checks give the same result.
        GetComponent<PhotonView>().RPC("checkifReady", PhotonTargets.MasterClient);
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        listplayers();

        // A leaver who was counted as ready drops out of the count before the recheck.
        if (readyIDs.Contains(otherPlayer.ID))
        {
            UnreadyPlayerRPC(otherPlayer.ID);
        }
        GetComponent<PhotonView>().RPC("checkifReady", PhotonTargets.MasterClient);
    }

    public void StartGameRPC()
    {
        GetComponent<PhotonView>().RPC("StartGame", PhotonTargets.All);
    }

    [PunRPC]
    public void StartGame()
    {
        PhotonNetwork.LoadLevel(1);
    }

    public void listplayers()
    {
        // Child 5 holds the player entries; the old entries are destroyed before the list is
        // rebuilt.
        foreach (Transform child in transform.GetChild(5))
        {
            Destroy(child.gameObject);
        }

        PhotonPlayer[] playersList = PhotonNetwork.playerList;

        for (int x = 0; x < playersList.Length; x++)
        {
            Button newbutton = Instantiate(instanzinPlayerButton) as Button;

            newbutton.transform.parent = transform.GetChild(5);
            newbutton.name = playersList[x].NickName;

            newbutton.GetComponentsInChildren<Text>()[0].text = playersList[x].NickName;
            if (playersList[x].IsMasterClient)
            {
                // Child 2 of each entry marks the master client.
                newbutton.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                newbutton.transform.GetChild(2).gameObject.SetActive(false);
            }

        }
    }

    public void DisconnectToLobby()
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
        // Loads scene 0 on this client only.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Ready and Unready swap the two buttons, so a guest alternates between ready and unready
    /// rather than sending two readies in a row.
    /// </summary>
    public void UnreadyPlayer()
    {
        GetComponent<PhotonView>().RPC("UnreadyPlayerRPC", PhotonTargets.MasterClient, PhotonNetwork.player.ID);
        readyButton.gameObject.SetActive(true);
        unreadyButton.gameObject.SetActive(false);
    }
    public void ReadyPlayer()
    {
        GetComponent<PhotonView>().RPC("ReadyPlayerRPC", PhotonTargets.MasterClient, PhotonNetwork.player.ID);
        readyButton.gameObject.SetActive(false);
        unreadyButton.gameObject.SetActive(true);
    }

    [PunRPC] void UnreadyPlayerRPC(int playerID)
    {
        readyIDs.Remove(playerID);
        readyPlayers--;
        checkifReady();
    }
    [PunRPC]
    public void ReadyPlayerRPC(int playerID)
    {
        readyIDs.Add(playerID);
        readyPlayers++;
        checkifReady();
    }

    [PunRPC]
    void checkifReady()
    {
        // Only the master can enable start; on guests the button stays non-interactable.
        if (PhotonNetwork.isMasterClient && readyPlayers == PhotonNetwork.playerList.Length)
        {
            startButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            startButton.GetComponent<Button>().interactable = false;
        }
    }
}
