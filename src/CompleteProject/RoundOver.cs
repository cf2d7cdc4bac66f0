using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using CompleteProject;
namespace CompleteProject
{
    /// <summary>
    /// Counts deaths in a round, then either starts the next round (scene 11) or ends the match
    /// (scene 12) once a player reaches winningpoints.
    /// </summary>
    public class RoundOver : MonoBehaviour
    {
        public LevelChanger levelchanger;

        private int PlayerAlive;
        public GameObject screen;
        public GameObject scooreboard;
        [SerializeField]
        private List<Text> nameTags = new List<Text>();

        public TMP_Text KillText;

        public int winningpoints;
        /// <summary>
        /// Static, so the wins survive the scene reload between rounds.
        /// </summary>
        public static List<int> roundswon = new List<int>()//keeps track of every players round wins
        {
            0,
            0,
            0,
            0
        };

        private bool canincrease;

        // Start is called before the first frame update
        void Start()
        {
            playerwinsinit();
            PlayerAlive = Static.Players;//set the amount of players alive to amount of players that play
            


        }

        public void PlayerDied(string name )
        {
            StartCoroutine(Killfeed(name));
            PlayerAlive--;
            // Runs only when the count drops to exactly one. A later death, down to zero, does not
            // call FindWinner again.
            if (PlayerAlive == 1)
            {//when 1 player lives, a player has won
                FindWinner();

            }
        }

        IEnumerator Killfeed(string name)
        {
            GetComponent<AudioSource>().Play();
            // Slow motion. Update ramps time back to 1 once canincrease is set. The realtime waits
            // are not stretched by the 0.2 scale.
            Time.timeScale = 0.2f;
            KillText.text = name + " has been slain!";
            yield return new WaitForSecondsRealtime(1f);
            canincrease = true;
            
            yield return new WaitForSecondsRealtime(1);
            KillText.text = string.Empty;
        }

        public void playerwinsinit()
        {
            // The list starts with four entries, so this adds entries only when it is empty.
            if (roundswon.Count <= 0)
            {
                for (int i = 1; i <= Static.Players; i++)
                {
                    roundswon.Add(0);//adds a 0 as round win to the amount of players playing
                }

            }

        }
        public void FindWinner()
        {
            //finds the only living player amd add 1 win
            for (int i = 1; i <= Static.Players; i++)
            {

                // Every "PlayerN" must still exist after dying. Death is read from the alive flag.
                if (GameObject.Find("Player" + i).GetComponent<PlayerHealth>().alive == true)
                {
                    roundswon[i - 1]++;
                    if (roundswon[i - 1] >= winningpoints)//check if it reached the winning count
                    {
                        StartCoroutine(DisplayWinner(i));
                    }
                    else
                    {
                        //restart
                        Static.LastWin = i;
                        StartCoroutine(StartNewRound());
                    }


                }
            }

        }

        IEnumerator StartNewRound()//restart the round with a scene wipe
        {
            // This is a scaled wait, so it runs longer while slow motion is still ramping up.
            yield return new WaitForSeconds(1f);
            levelchanger.FadeToLevel(11);
        }

        IEnumerator DisplayWinner(int WinningPlayer)//right now the winningscreen
        {
            yield return new WaitForSeconds(1f);
            levelchanger.FadeToLevel(12);

        }



        private void Update()
        {
            if (Time.timeScale < 1 && canincrease == true)
            {
                // Raises by 0.5 per real second, so going from 0.2 to 1 takes 1.6 seconds.
                Time.timeScale += (0.5f *Time.unscaledDeltaTime);
                if(Time.timeScale >= 1)
                {
                    Time.timeScale = 1;
                    canincrease = false;
                }
            }
        }
    }
}
