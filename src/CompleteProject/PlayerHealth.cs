using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

namespace CompleteProject
{
    /// <summary>
    /// Health of a player. At zero it turns off movement and shooting and reports the death to
    /// RoundOver; the player object stays, so others can still find it and read alive.
    /// </summary>
    public class PlayerHealth : MonoBehaviour
    {
        public int startingHealth = 100;
        public int currentHealth;
        public Slider healthSlider;
        [HideInInspector]
        public bool alive = true;
        [HideInInspector]
        public int Controllnumber;
        [HideInInspector]
        public string Name;

        private PlayerMovement playerMovement;
        private PlayerShooting playerShooting;

        void Awake()
        {
            playerMovement = GetComponent<PlayerMovement>();
            playerShooting = GetComponentInChildren<PlayerShooting>();
            currentHealth = startingHealth;
        }

        void Update()
        {
            if (healthSlider != null)
            {
                healthSlider.value = (float)currentHealth / (float)startingHealth;
            }

            // Damage may also be subtracted from currentHealth directly, so death is checked here.
            if (currentHealth <= 0 && alive)
            {
                Death();
            }
        }

        public void DoDamage(int damage)
        {
            currentHealth -= damage;

            // Controllnumber 0 is keyboard and mouse; gamepads are 1 to 4.
            if (Static.allowRumble && Controllnumber != 0)
            {
                StartCoroutine(Rumble());
            }
        }

        IEnumerator Rumble()
        {
            GamePad.SetVibration((PlayerIndex)(Controllnumber - 1), 1f, 1f);
            yield return new WaitForSecondsRealtime(.3f);
            GamePad.SetVibration((PlayerIndex)(Controllnumber - 1), 0f, 0f);
        }

        void Death()
        {
            alive = false;
            playerMovement.enabled = false;
            playerShooting.enabled = false;
            FindObjectOfType<RoundOver>().PlayerDied(Name);
        }
    }
}
