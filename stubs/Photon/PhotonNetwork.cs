// Stand-in for Photon PUN 1 (client side): PhotonNetwork, views, players, rooms; talks to the in-process PhotonServer.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonPlayer
{
    public string NickName;
    public int ID;
    internal Room room;

    internal PhotonPlayer(string nickName, int id)
    {
        NickName = nickName;
        ID = id;
    }

    public bool IsMasterClient
    {
        get { return room != null && room.master == this; }
    }

    public override string ToString()
    {
        return "#" + ID + " '" + NickName + "'";
    }
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;
    internal int nextId = 1;

    public string Name { get; internal set; }
    public int MaxPlayers { get; internal set; }

    public int PlayerCount
    {
        get { return players.Count; }
    }
}

public class Room : RoomInfo
{
}

public static class PhotonNetwork
{
    private static PhotonPlayer local = new PhotonPlayer("", -1);

    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }

    public static PhotonPlayer player
    {
        get { return local; }
    }

    public static string playerName
    {
        get { return local.NickName; }
        set { local.NickName = value; }
    }

    public static bool isMasterClient
    {
        get { return local.IsMasterClient; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return room != null ? room.players.ToArray() : new PhotonPlayer[0]; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected)
        {
            return false;
        }
        connected = true;
        JoinLobby();
        return true;
    }

    private static void JoinLobby()
    {
        insideLobby = true;
        Host.Broadcast("OnJoinedLobby");
        Host.Broadcast("OnReceivedRoomListUpdate");
    }

    public static RoomInfo[] GetRoomList()
    {
        if (!connected || !insideLobby)
        {
            return new RoomInfo[0];
        }
        return PhotonServer.rooms.ToArray();
    }

    public static bool CreateRoom(string roomName)
    {
        if (!connected || room != null)
        {
            return false;
        }
        roomName = roomName ?? Guid.NewGuid().ToString();
        if (PhotonServer.Find(roomName) != null)
        {
            Debug.Log("PhotonNetwork.CreateRoom: a room named '" + roomName + "' already exists");
            return false;
        }
        Enter(PhotonServer.NewRoom(roomName, 4));
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        Room r = PhotonServer.Find(roomName);
        if (!connected || room != null || r == null || r.PlayerCount >= r.MaxPlayers)
        {
            Debug.Log("PhotonNetwork.JoinRoom: cannot join '" + roomName + "'");
            return false;
        }
        Enter(r);
        return true;
    }

    private static void Enter(Room r)
    {
        insideLobby = false;
        PhotonServer.Add(r, local);
        room = r;
        Host.Broadcast("OnJoinedRoom");
    }

    public static void LeaveRoom()
    {
        if (Exit())
        {
            JoinLobby();
        }
    }

    private static bool Exit()
    {
        if (room == null)
        {
            return false;
        }
        PhotonServer.Remove(room, local);
        room = null;
        local.ID = -1;
        Host.Broadcast("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        Exit();
        connected = false;
        insideLobby = false;
    }

    public static void LoadLevel(int levelNumber)
    {
        SceneManager.LoadScene(levelNumber);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab;
        if (room == null || prefabName == null || !PhotonServer.Prefabs.TryGetValue(prefabName, out prefab) || prefab == null)
        {
            Debug.Log("PhotonNetwork.Instantiate: not in a room or no prefab named '" + prefabName + "'");
            return null;
        }
        // The owner is set on the prefab while copying so the copy's Awake/Start already see isMine.
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        int[] owners = new int[views.Length];
        for (int i = 0; i < views.Length; i++)
        {
            owners[i] = views[i].ownerId;
            views[i].ownerId = local.ID;
        }
        GameObject go;
        try
        {
            go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        }
        finally
        {
            for (int i = 0; i < views.Length; i++)
            {
                views[i].ownerId = owners[i];
            }
        }
        foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
        {
            v.ownerId = local.ID;
        }
        PhotonServer.Send("Instantiate", "Others", prefabName, new object[] { position, rotation, group });
        return go;
    }

    internal static void HostReset()
    {
        PhotonServer.HostReset();
    }

    internal static void ResetClient()
    {
        local = new PhotonPlayer("", -1);
        room = null;
        connected = false;
        insideLobby = false;
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int ownerId;

    public bool isMine
    {
        get
        {
            if (ownerId == 0)
            {
                return PhotonNetwork.room == null || PhotonNetwork.isMasterClient;
            }
            return ownerId == PhotonNetwork.player.ID;
        }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        parameters = parameters ?? new object[0];
        switch (target)
        {
            case PhotonTargets.Others:
            case PhotonTargets.OthersBuffered:
                PhotonServer.Send("RPC", "Others", methodName, parameters);
                break;
            case PhotonTargets.MasterClient:
                if (PhotonNetwork.isMasterClient || PhotonNetwork.room == null)
                {
                    Run(methodName, parameters);
                }
                else
                {
                    PhotonServer.Send("RPC", "MasterClient " + PhotonNetwork.room.master, methodName, parameters);
                }
                break;
            default:
                Run(methodName, parameters);
                PhotonServer.Send("RPC", "Others", methodName, parameters);
                break;
        }
    }

    // Calls the [PunRPC] method of that name on every script of this object.
    internal void Run(string methodName, object[] args)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    x => x.Name == methodName && x.IsDefined(typeof(PunRPC), true) && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    found = true;
                    try
                    {
                        m.Invoke(mb, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.Log(e.InnerException.ToString());
                    }
                    break;
                }
            }
        }
        if (!found)
        {
            Debug.Log("PhotonView.RPC: no [PunRPC] method '" + methodName + "' on " + name);
        }
    }
}
