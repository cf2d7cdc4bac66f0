/*
 * Drives four fill images that show one player's spell cooldowns. In Start, the object's own name,
 * "Player1UI" to "Player4UI", picks which player slot it follows. The panel hides itself when the
 * match has fewer players than that. Each frame it finds that player by name and sets each image's
 * fill from the matching spell's cooldown length and timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    public class SpellCooldownUI : MonoBehaviour
    {
        public Image cooldown1image;
        public Image cooldown2image;
        public Image cooldown3image;
        public Image cooldown4image;

        /// <summary>
        /// This number is one-based to match the "Player1" to "Player4" object names. The spawner's
        /// PlayerMovement.PlayerNumber, by contrast, is zero-based.
        /// </summary>
        int Playernumber;


        void Start()
        {
            //find the name of the UI that this script is attached to
            //and the turn off UI
            //and give the number to the UI

            if (this.name == "Player1UI")
            {
                // Slot n is used only when Static.Players is at least n. For example, with 2
                // players the Player3UI and Player4UI panels deactivate themselves.
                if (Static.Players < 1)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    Playernumber = 1;
                }
            }
            else if (this.name == "Player2UI")
            {
                if (Static.Players < 2)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    Playernumber = 2;
                }
            }
            else if (this.name == "Player3UI")
            {
                if (Static.Players < 3)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    Playernumber = 3;
                }
            }
            else if (this.name == "Player4UI")
            {
                if (Static.Players < 4)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    Playernumber = 4;
                }
            }
        }

        /// <summary>
        /// Deactivated panels get no Update calls, so players that were not spawned are never
        /// looked up.
        /// </summary>
        void Update()
        {
            // With zero players nothing is looked up, and the images keep their current fill.
            if (Static.Players != 0)
            {
                // Fill is (cooldown minus timer) divided by cooldown, clamped to 0..1. For
                // example, a 4 s cooldown with the timer at 1 gives 0.75, and a timer at or above
                // the cooldown gives 0. Each of these lines searches the scene by name three times
                // per frame.
                cooldown1image.fillAmount = Mathf.Clamp01((GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().Spell1Cooldown - GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().timerSpell1) / GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().Spell1Cooldown);
                cooldown2image.fillAmount = Mathf.Clamp01((GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().Spell2Cooldown - GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().timerSpell2) / GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().Spell2Cooldown);
                cooldown3image.fillAmount = Mathf.Clamp01((GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().Spell3Cooldown - GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().timerSpell3) / GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().Spell3Cooldown);
                cooldown4image.fillAmount = Mathf.Clamp01((GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().Spell4Cooldown - GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().timerSpell4) / GameObject.Find("Player" + Playernumber).transform.GetChild(1).GetComponent<PlayerShooting>().Spell4Cooldown);
            }

        }

    }
}
