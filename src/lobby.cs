using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Online lobby. It connects to Photon under the first player's name, creates a room named by the
/// input field, and on joining a room swaps the room list for the waiting room.
/// </summary>
public class lobby : MonoBehaviour
{
    public InputField roomName;
    public GameObject roomListPanel;
    public GameObject waitingRoomPanel;


    // Use this for initialization
    void Start()
    {
        PhotonNetwork.playerName = Static.PlayerNames[0];
        PhotonNetwork.ConnectUsingSettings("1.0");
    }

    public void CreateRoom()
    {
        PhotonNetwork.CreateRoom(roomName.text);
    }

    void OnJoinedRoom()
    {
        // waitingRoom reads the room in its Start, so its panel is shown only once inside a room.
        roomListPanel.SetActive(false);
        waitingRoomPanel.SetActive(true);
    }
}
