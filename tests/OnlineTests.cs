/*
 * Exercises the Photon lobby, the waiting room and the online arena with PhotonServer, which the
 * tests use to open rooms, add and remove local players, deliver RPCs and record outgoing messages
 * in Sent. LoadLobby builds the lobby scene and keeps the lobby and waitingRoom components in
 * fields. The helpers then read the waiting room's state: player entries, visible buttons and the
 * last message sent. EnterArena registers the arena as scene 1, joins a room and loads it.
 */
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Example.Scenes;

namespace Game.Tests;

public class OnlineTests : EngineTest
{
    /// <summary>
    /// Set by the scene builder during Load so tests can reach the components afterwards.
    /// </summary>
    lobby lob;
    waitingRoom wait;

    static Button Btn(GameObject parent, string name) => Child(parent, name).AddComponent<Button>();

    void LoadLobby() => Load(() =>
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        lob = new GameObject("Lobby").AddComponent<lobby>();
        lob.roomName = Child(lob.gameObject, "RoomName").AddComponent<InputField>();
        lob.roomListPanel = new GameObject("RoomListPanel");
        var list = Child(lob.roomListPanel, "List").AddComponent<roomlist>();
        var entry = Host.Prefab("ListRoomButton");
        foreach (var n in new[] { "Name", "Count" }) Child(entry, n).AddComponent<Text>();
        list.ListRoomButton = entry.AddComponent<Button>();
        var w = lob.waitingRoomPanel = new GameObject("WaitingRoom");
        w.SetActive(false);
        w.AddComponent<PhotonView>();
        wait = w.AddComponent<waitingRoom>();
        wait.startButton = Btn(w, "Start");
        wait.readyButton = Btn(w, "Ready");
        wait.unreadyButton = Btn(w, "Unready");
        wait.unreadyButton.gameObject.SetActive(false);
        wait.roomname = Child(w, "RoomName").AddComponent<Text>();
        // Creation order fixes the child indices: Players must be child 5 for Entries.
        Child(w, "Leave"); Child(w, "Players");
        var player = Host.Prefab("PlayerEntry");
        // Host is the third child; Entries reads its active flag.
        Child(player, "Name").AddComponent<Text>(); Child(player, "Ready"); Child(player, "Host");
        wait.instanzinPlayerButton = player.AddComponent<Button>();
    });

    // Level 1, the online arena.
    static void OnlineArena() => Host.Scenes[1] = () =>
    {
        // Each spawner's x equals its player number, so a spawn position shows which slot was
        // used.
        for (int i = 1; i <= 4; i++) new GameObject("Player" + i + "Spawner").transform.position = new Vector3(i, 0, 0);
        var p = Host.Prefab("OnlinePlayer");
        p.AddComponent<PhotonView>();
        var s = Child(p, "Barrel").AddComponent<PlayerShootingOnline>();
        s.Player = p;
        // Registering the prefabs by name lets networked instantiation find them.
        s.Spell1Prefab = PhotonServer.Prefabs["Fireball"] = Fireball();
        (s.Spell2Prefab, s.Spell3Prefab, s.Spell4Prefab) = (Host.Prefab("Spell2"), Host.Prefab("Spell3"), Host.Prefab("Spell4"));
        PhotonServer.Prefabs[p.name] = p;
        new GameObject("Spawner").AddComponent<PlayerSpawnerOnline>().PlayerPrefab = p;
    };

    void Rpc(string method, int id) => PhotonServer.Rpc(wait.GetComponent<PhotonView>(), method, id);
    bool CanStart => wait.startButton.interactable;
    /// <summary>
    /// Each entry is its name followed by whether its Host marker is active.
    /// </summary>
    string[] Entries() => wait.transform.GetChild(5).Cast<Transform>().Select(t => t.name + t.GetChild(2).gameObject.activeSelf).ToArray();
    /// <summary>
    /// Concatenates the names of the visible Start, Ready and Unready buttons.
    /// </summary>
    string Shown() => string.Concat(new[] { wait.startButton, wait.readyButton, wait.unreadyButton }.Where(b => b.gameObject.activeSelf).Select(b => b.name));
    string LastSent() => PhotonServer.Sent.Last().Method + " -> " + PhotonServer.Sent.Last().Target;

    void CreateDen()
    {
        LoadLobby();
        lob.roomName.text = "Den";
        lob.CreateRoom();
        Host.Frame();
    }

    [Fact]
    public void LobbyConnectsCreatesRoomAndOpensWaitingRoom()
    {
        CreateDen();
        Assert.False(lob.roomListPanel.activeSelf);
        Assert.Equal("Room: Den", wait.roomname.text);
        // Only the creator is listed, and it is marked as host.
        Assert.Equal(new[] { "Player 1True" }, Entries());
    }

    [Fact]
    public void RoomListShowsEachRoomOnceAndJoinsTheClickedOne()
    {
        // Alpha exists before the lobby loads and Beta after; both appear once, and the count text
        // is players over maximum, e.g. 2/3.
        PhotonServer.OpenRoom("Alpha", 4, "Bob");
        LoadLobby();
        PhotonServer.OpenRoom("Beta", 3, "Cat", "Dan");
        Host.Frame();
        var buttons = lob.roomListPanel.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "Alpha", "Beta" }, buttons.Select(b => b.name));
        Assert.Equal(new[] { "Beta", "2/3" }, buttons[1].GetComponentsInChildren<Text>().Select(t => t.text));

        EventSystem.current.SetSelectedGameObject(buttons[1].gameObject);
        buttons[1].onClick.Invoke();
        Host.Frame();
        // Joining Beta lists Cat as host, then Dan, then the local player last.
        Assert.Equal(new[] { "CatTrue", "DanFalse", "Player 1False" }, Entries());
    }

    [Fact]
    public void MasterStartsWhenAllReadyAndLoadsLevelOneEverywhere()
    {
        CreateDen();
        // The master sees only Start, and it is enabled once Bob is ready.
        Assert.Equal("Start", Shown());
        PhotonServer.JoinLocalRoom("Bob");
        Rpc("ReadyPlayerRPC", 2);
        Assert.True(CanStart);

        wait.StartGameRPC();
        Host.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The master loads scene 1 itself and tells the others to start.
        Assert.Equal("StartGame -> Others", LastSent());
    }

    [Fact]
    public void MasterRechecksReadyCountWhenPlayersJoinOrLeave()
    {
        CreateDen();
        PhotonServer.JoinLocalRoom("Bob");
        PhotonServer.JoinLocalRoom("Cat");
        Rpc("ReadyPlayerRPC", 2);
        Rpc("ReadyPlayerRPC", 3);
        Assert.True(CanStart);
        // A new unready player disables Start, it stays off while Dan remains, and it comes back
        // once only ready players are left.
        PhotonServer.JoinLocalRoom("Dan");
        Assert.False(CanStart);
        PhotonServer.LeaveLocalRoom("Cat");
        Assert.False(CanStart);
        PhotonServer.LeaveLocalRoom("Dan");
        Assert.True(CanStart);
        Rpc("UnreadyPlayerRPC", 2);
        Assert.False(CanStart);
    }

    [Fact]
    public void GuestReadiesThroughTheMasterThenLeavesToSceneZero()
    {
        PhotonServer.OpenRoom("Den", 4, "Bob");
        LoadLobby();
        PhotonNetwork.JoinRoom("Den");
        Host.Frame();
        // A guest sees Ready; each click swaps the buttons and sends an RPC only to the master,
        // Bob.
        Assert.Equal("Ready", Shown());

        wait.ReadyPlayer();
        Assert.Equal("Unready", Shown());
        Assert.Equal("ReadyPlayerRPC -> MasterClient #1 'Bob'", LastSent());
        wait.UnreadyPlayer();
        Assert.Equal("Ready", Shown());
        Assert.Equal("UnreadyPlayerRPC -> MasterClient #1 'Bob'", LastSent());

        // Disconnecting leaves Photon and returns to scene 0.
        wait.DisconnectToLobby();
        Host.Frame();
        Assert.False(PhotonNetwork.connected);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SpawnsTheLocalPlayerAtItsPlaceInTheRoom()
    {
        // Bob is already in the room, so the local player spawns at the second spawner, x = 2.
        EnterArena("Bob");
        var player = GameObject.Find("OnlinePlayer(Clone)");
        Assert.Equal(new Vector3(2, 0, 0), player.transform.position);
        Assert.Same(player, player.GetComponentInChildren<PlayerShootingOnline>().ShootDirectionObject);
        // The spawn is sent to the other clients.
        Assert.Equal("OnlinePlayer -> Others", LastSent());
    }

    static PlayerShootingOnline EnterArena(params string[] others)
    {
        OnlineArena();
        PhotonServer.OpenRoom("Den", 4, others);
        PhotonNetwork.ConnectUsingSettings("1");
        PhotonNetwork.JoinRoom("Den");
        Load(1);
        return Object.FindObjectOfType<PlayerShootingOnline>();
    }

    static int Fireballs() => PhotonServer.Sent.Count(r => r.Method == "Fireball");

    [Fact]
    public void OwnerCastsTheFourSpells()
    {
        var player = EnterArena().ShootDirectionObject;
        // A negative Spell1 axis casts a fireball sourced from the player; a positive one casts a
        // second spell parented to the player.
        Input.SetAxis("Spell1_1", -1);
        Host.Frame();
        Assert.Equal(1, Fireballs());
        Assert.Same(player.transform, Object.FindObjectOfType<FireBall>().source);

        Input.SetAxis("Spell1_1", 1);
        Input.SetButton("Spell3_1", true);
        Input.SetButton("Spell4_1", true);
        Host.Frame();
        Assert.Same(player.transform, GameObject.Find("Spell2(Clone)").transform.parent);
        Assert.Same(player.transform, GameObject.Find("Spell4(Clone)").transform.parent);
        Assert.NotNull(GameObject.Find("Spell3(Clone)"));
    }

    [Fact]
    public void CastsOncePerCooldownNeverPausedAndOnlyFromTheOwnersCopy()
    {
        // A second copy owned by Bob never casts, so every counted fireball comes from the owner's
        // copy.
        EnterArena();
        var other = Object.Instantiate(PhotonServer.Prefabs["OnlinePlayer"]);
        other.GetComponent<PhotonView>().ownerId = PhotonServer.JoinLocalRoom("Bob").ID;
        // With time stopped, no fireball is cast even with the axis held.
        Time.timeScale = 0;
        Input.SetAxis("Spell1_1", -1);
        Host.Run(0.5f);
        Assert.Equal(0, Fireballs());

        Time.timeScale = 1;
        // Held input gives the first fireball within 0.45 s and the second by 0.55 s.
        Host.Run(0.45f);
        Assert.Equal(1, Fireballs());
        Host.Run(0.1f);
        Assert.Equal(2, Fireballs());

        // After one frame on the other direction, holding -1 again gives no fireball for 3.4 s and
        // one by 3.6 s.
        Input.SetAxis("Spell1_1", 1);
        Host.Frame();
        Input.SetAxis("Spell1_1", -1);
        Host.Run(3.4f);
        Assert.Equal(2, Fireballs());
        Host.Run(0.2f);
        Assert.Equal(3, Fireballs());
    }
}
