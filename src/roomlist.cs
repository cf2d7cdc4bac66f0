/*
 * Shows one button per Photon room and joins the room whose button is clicked. refreshList runs at
 * start and again whenever PUN reports a room list update.
 */
using UnityEngine;
using UnityEngine.UI;

public class roomlist : MonoBehaviour
{
    public Button ListRoomButton;


    // Use this for initialization
    void Start()
    {
        refreshList();
    }

    public void refreshList()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        RoomInfo[] ri = PhotonNetwork.GetRoomList();

        for (int x = 0; x < ri.Length; x++)
        {
            Button newbutton = Instantiate(ListRoomButton) as Button;

            newbutton.transform.parent = transform;
            newbutton.onClick.AddListener(joinroom);

            
            //name of room

            newbutton.name = ri[x].Name;

            //playercount of room:
            newbutton.GetComponentsInChildren<Text>()[1].text = ri[x].PlayerCount + "/" + ri[x].MaxPlayers;

            // The first Text child shows the room name and the second the player count, such as
            // 2/4.
            newbutton.GetComponentsInChildren<Text>()[0].text = ri[x].Name;

            Debug.Log("created new Button");
        }
    }

    void OnReceivedRoomListUpdate()
    {
        refreshList();
    }

    public void joinroom()
    {
        // The room is read from the selected button's name, so each button's name must stay equal
        // to its room name.
        PhotonNetwork.JoinRoom(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
    }
}
