// The start: plays Unity's part for a local match of four. Player 1 is on keyboard and mouse and
// players 2-4 are on gamepads; scripted input has player 1 aim with the mouse and cast fireballs
// until one player has won three rounds.
using System;
using System.Linq;
using CompleteProject;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        const float Step = 1f / 30f;

        public static int Main()
        {
            Scenes.Register();
            for (int i = 0; i < 3; i++) InputManager.Attach(new InputDevice());
            SceneManager.LoadScene(Scenes.CharacterSelect);
            Host.Frame(Step);
            Console.WriteLine("Loaded scene " + Scenes.CharacterSelect);

            var chooser = UnityEngine.Object.FindObjectOfType<colorchoser>();
            string[] names = { "Merlin", "Morgana", "Gandolf", "Zatanna" };
            for (int i = 0; i < 4; i++)
            {
                chooser.inputfields[i].text = names[i];
                chooser.setPlayerName(i);
                chooser.UsingInput(i);
            }
            chooser.ColorPlayerRightBtn(0);
            chooser.ColorPlayerLeftBtn(0);
            chooser.StartGame(Scenes.Arena);

            int scene = SceneManager.GetActiveScene().buildIndex;
            string killText = "";
            for (int frame = 0; frame < 60 * 60 * 30; frame++)
            {
                Input.SetKey(KeyCode.Space, scene == Scenes.Loading && frame % 20 == 0);
                if (scene == Scenes.Arena) Aim();
                Host.Frame(Step);

                var roundOver = UnityEngine.Object.FindObjectOfType<RoundOver>();
                if (roundOver != null && roundOver.KillText.text != killText)
                {
                    killText = roundOver.KillText.text;
                    if (killText != "") Console.WriteLine(killText);
                }
                if (SceneManager.GetActiveScene().buildIndex == scene) continue;

                scene = SceneManager.GetActiveScene().buildIndex;
                Input.SetMouseButton(0, false);
                Console.WriteLine("Loaded scene " + scene);
                Host.Frame(Step);
                if (scene == Scenes.Score)
                {
                    for (int i = 1; i <= Static.Players; i++)
                        Console.WriteLine(Static.PlayerNames[i - 1] + ": " + GameObject.Find("Score" + i).GetComponent<TMP_Text>().text);
                }
                if (scene == Scenes.Victory)
                {
                    int winner = RoundOver.roundswon.FindIndex(wins => wins == 3);
                    Console.WriteLine("Winner: " + Static.PlayerNames[winner]);
                    return 0;
                }
            }
            Console.WriteLine("The match did not end.");
            return 1;
        }

        // Points the mouse at the nearest living opponent and holds the fire button.
        static void Aim()
        {
            var me = GameObject.Find("Player1");
            var camera = Camera.main;
            if (me == null || camera == null || !me.GetComponent<PlayerHealth>().alive) return;
            var target = Enumerable.Range(2, Static.Players - 1)
                .Select(i => GameObject.Find("Player" + i))
                .Where(p => p != null && p.GetComponent<PlayerHealth>().alive)
                .OrderBy(p => Vector3.Distance(p.transform.position, me.transform.position))
                .FirstOrDefault();
            if (target == null) return;
            Input.mousePosition = camera.WorldToScreenPoint(target.transform.position);
            Input.SetMouseButton(0, true);
        }
    }
}
