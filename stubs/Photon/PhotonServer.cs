// Stand-in for the Photon server (in-process): rooms with their players and master; host side it plays the other peers.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonServer
{
    public class Record
    {
        public string Kind;
        public string Target;
        public string Method;
        public object[] Args;

        public override string ToString()
        {
            return Kind + " " + Method + "(" + string.Join(", ", Args) + ") -> " + Target;
        }
    }

    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    public static readonly List<Record> Sent = new List<Record>();
    internal static readonly List<Room> rooms = new List<Room>();

    internal static Room Find(string name)
    {
        return rooms.Find(r => r.Name == name);
    }

    internal static Room NewRoom(string name, int maxPlayers)
    {
        Room r = new Room { Name = name, MaxPlayers = maxPlayers };
        rooms.Add(r);
        return r;
    }

    internal static void Add(Room r, PhotonPlayer p)
    {
        p.ID = r.nextId++;
        p.room = r;
        r.players.Add(p);
        if (r.master == null)
        {
            r.master = p;
        }
    }

    internal static void Remove(Room r, PhotonPlayer p)
    {
        r.players.Remove(p);
        p.room = null;
        if (r.master == p)
        {
            r.master = r.players.Count > 0 ? r.players[0] : null;
        }
        if (r.players.Count == 0)
        {
            rooms.Remove(r);
        }
    }

    internal static void Send(string kind, string target, string method, object[] args)
    {
        if (PhotonNetwork.room == null)
        {
            Debug.Log("Photon: not in a room, " + kind + " " + method + " not sent");
            return;
        }
        // Sends are only appended to Sent for inspection; unlike a real Photon server, nothing is
        // delivered to or run on other peers.
        Sent.Add(new Record { Kind = kind, Target = target, Method = method, Args = args });
    }

    // Another peer opens a room; the first nick is its master.
    public static Room OpenRoom(string name, int maxPlayers, params string[] nickNames)
    {
        Room r = NewRoom(name, maxPlayers);
        foreach (string nick in nickNames)
        {
            Add(r, new PhotonPlayer(nick, 0));
        }
        if (PhotonNetwork.insideLobby)
        {
            Host.Broadcast("OnReceivedRoomListUpdate");
        }
        return r;
    }

    public static PhotonPlayer JoinLocalRoom(string nick)
    {
        Room r = PhotonNetwork.room;
        if (r == null || r.PlayerCount >= r.MaxPlayers)
        {
            return null;
        }
        PhotonPlayer p = new PhotonPlayer(nick, 0);
        Add(r, p);
        Host.Broadcast("OnPhotonPlayerConnected", p);
        return p;
    }

    public static PhotonPlayer LeaveLocalRoom(string nick)
    {
        Room r = PhotonNetwork.room;
        PhotonPlayer p = r == null ? null : r.players.Find(x => x.NickName == nick && x != PhotonNetwork.player);
        if (p != null)
        {
            Remove(r, p);
            Host.Broadcast("OnPhotonPlayerDisconnected", p);
        }
        return p;
    }

    // Another peer's RPC arriving at this client.
    public static void Rpc(PhotonView view, string method, params object[] args)
    {
        view.Run(method, args ?? new object[0]);
    }

    internal static void HostReset()
    {
        PhotonNetwork.ResetClient();
        rooms.Clear();
        Sent.Clear();
        Prefabs.Clear();
    }
}
