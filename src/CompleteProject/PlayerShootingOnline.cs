/*
 * Casts four cooldown-gated spells for the player this client owns. Start fills each timer to its
 * cooldown so every spell is ready at once, and Update adds frame time to all timers, polling
 * input only when the parent PhotonView is this client's. Each spell method zeroes its timer and
 * spawns its prefab at this object's position with the player's rotation; only the first spawns
 * through PhotonNetwork, the rest locally.
 */
using UnityEngine;
using System.Collections;

namespace CompleteProject
{
    public class PlayerShootingOnline : Photon.MonoBehaviour
    {
        private float PlayerNumber;
        public GameObject Player;
        public float slowdown;    
        public GameObject Spell1Prefab;
        public float Spell1Cooldown = 0.5f;
        public GameObject Spell2Prefab;
        public float Spell2Cooldown = 3.0f;
        public GameObject Spell3Prefab;
        public float Spell3Cooldown = 10.0f;
        public GameObject Spell4Prefab;
        public float Spell4Cooldown = 90.0f;
        [HideInInspector] public GameObject ShootDirectionObject;
        /// <summary>
        /// Seconds since each cast; a spell fires once its timer reaches its cooldown.
        /// </summary>
        [HideInInspector] public float timerSpell1;
        [HideInInspector] public float timerSpell2;
        [HideInInspector] public float timerSpell3;
        [HideInInspector] public float timerSpell4;


        void Start()
        {
            timerSpell1 = Spell1Cooldown;
            timerSpell2 = Spell2Cooldown;
            timerSpell3 = Spell3Cooldown;
            timerSpell4 = Spell4Cooldown;
        }


        void Update()
        {
            timerSpell1 += Time.deltaTime;
            timerSpell2 += Time.deltaTime;
            timerSpell3 += Time.deltaTime;
            timerSpell4 += Time.deltaTime;

            if (GetComponentInParent<PhotonView>().isMine)
            {
                checkinput();
            }
            else
            {
                smoothNetMovement();
            }
        }

        public void checkinput()
        {
            // Negative and positive values of one axis cast the first and second spells, so both
            // can't fire in one frame; a time scale of 0 blocks every spell.
            if (Input.GetAxis("Spell1_1") < 0 && timerSpell1 >= Spell1Cooldown && Time.timeScale != 0)
            {
                Spell1();
            }
            if (Input.GetAxis("Spell1_1") > 0 && timerSpell2 >= Spell2Cooldown && Time.timeScale != 0)
            {
                Spell2();
            }
            if (Input.GetButton("Spell3_1") && timerSpell3 >= Spell3Cooldown && Time.timeScale != 0)
            {
                Spell3();
            }
            if (Input.GetButton("Spell4_1") && timerSpell4 >= Spell4Cooldown && Time.timeScale != 0)
            {
                Spell4();
            }
        }

        public void smoothNetMovement()
        {

        }

        void Spell1()
        {
            timerSpell1 = 0;
            // PhotonNetwork.Instantiate takes the prefab by name and uses group 0.
            GameObject What = PhotonNetwork.Instantiate(Spell1Prefab.name, transform.position, Player.transform.rotation, 0);
            What.GetComponent<FireBall>().source = gameObject.transform.parent;
        }

        void Spell2()
        {
            timerSpell2 = 0;
            // Also locks the first spell: starting from -3 with a 0.5 cooldown, it needs 3.5
            // seconds before it can fire again.
            timerSpell1 = -3;
            GameObject What = Instantiate(Spell2Prefab) as GameObject;
            // Parented so the effect follows ShootDirectionObject.
            What.transform.parent = ShootDirectionObject.transform;
            What.transform.rotation = Player.transform.rotation;
            What.transform.position = transform.position;
        }

        void Spell3()
        {
            timerSpell3 = 0;
            // Left unparented, so this effect stays where it was spawned.
            GameObject What = Instantiate(Spell3Prefab) as GameObject;
            What.transform.position = transform.position;
            What.transform.rotation = Player.transform.rotation;
        }

        void Spell4()
        {
            timerSpell4 = 0;
            GameObject What = Instantiate(Spell4Prefab) as GameObject;
            What.transform.parent = ShootDirectionObject.transform;
            What.transform.rotation = Player.transform.rotation;
            What.transform.position = transform.position;

        }

        /// <summary>
        /// Divides speed by slowdown for duration seconds, then multiplies it back; slowdown 2
        /// turns a speed of 6 into 3 and back to 6.
        /// </summary>
        IEnumerator Slowdown(float duration)
        {
            Player.GetComponent<PlayerMovement>().speed /= slowdown;
            yield return new WaitForSeconds(duration);
            Player.GetComponent<PlayerMovement>().speed *= slowdown;
        }

    }
}
