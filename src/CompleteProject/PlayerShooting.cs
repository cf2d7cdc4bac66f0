/*
 * Turns input into four abilities, each on its own cooldown timer: a fireball, a held shield with
 * a dash, and two delayed spells that run through the Cast coroutine. A PlayerNumber of 0 reads
 * keyboard and mouse, and any other value reads InControl device PlayerNumber-1. Every timer
 * counts up each frame, and an ability is allowed once its timer reaches its cooldown. canCast
 * blocks other casts while a delayed cast is pending, and ShieldActive blocks most of them while
 * the shield is up.
 */
using System.Collections;
using UnityEngine;
using InControl;

namespace CompleteProject
{

    public class PlayerShooting : MonoBehaviour
    {
        public float Spell1Cooldown = 0.5f;
        public float Spell2Cooldown = 3f;
        public float Spell3Cooldown = 10f;
        public float Spell4Cooldown = 90f;                         
        private bool canCast = true;
        
        public Animator anim;

        public float casttime;
        public bool stunned;
        string spellToCast;
        [HideInInspector]
        public int PlayerNumber;

        bool ShieldActive = false;
        public int DashPower;
        public GameObject Player;
        public float slowdown;
        public GameObject Spell1Prefab;
        public GameObject Spell2Prefab;
        public GameObject Spell3Prefab;
        public GameObject Spell4Prefab;
        public float timebetweendash;
        [HideInInspector]
        public GameObject ShootDirectionObject;
        Transform Shield;
        [HideInInspector]
        public float timerSpell1;
        [HideInInspector]
        public float timerSpell2;
        [HideInInspector]
        public float timerSpell3;
        [HideInInspector]
        public float timerSpell4;
        InputDevice gamepad;
        void Start()
        {
            // Starting each timer at its cooldown makes every ability ready as soon as the player
            // spawns.
            timerSpell1 = Spell1Cooldown;
            timerSpell2 = Spell2Cooldown;
            timerSpell3 = Spell3Cooldown;
            timerSpell4 = Spell4Cooldown;

            // The shield is taken as child 0 of the parent's third child. GetChild throws if the
            // hierarchy lacks those indices.
            Shield = transform.parent.transform.GetChild(2).transform.GetChild(0);

            if (PlayerNumber != 0)
            {
                gamepad = InputManager.Devices[PlayerNumber - 1];
            }
        }


        void Update()
        {
            // The dash spacing counter shares the timers' per-frame growth. A dash needs at least
            // 0.5 s on it.
            timebetweendash += Time.deltaTime;
            timerSpell1 += Time.deltaTime;
            timerSpell2 += Time.deltaTime;
            timerSpell3 += Time.deltaTime;
            timerSpell4 += Time.deltaTime;

            if (PlayerNumber == 0)
            {

                if (Input.GetKeyDown(KeyCode.Q))
                {
                    // Time.timeScale != 0 blocks casting while the game is paused. The cooldown
                    // restarts on the key press, not when the spell appears after casttime.
                    if (timerSpell3 >= Spell3Cooldown && Time.timeScale != 0 && !ShieldActive && canCast && !stunned)
                    { 
                        anim.SetTrigger("Shadowstep_Trigger");
                        canCast = false;
                        StartCoroutine(Cast("Spell 3"));
                        timerSpell3 = 0;
                    }
                }

                if (Input.GetKeyDown(KeyCode.E))
                {
                    if (timerSpell4 >= Spell4Cooldown && Time.timeScale != 0 && !ShieldActive && canCast && !stunned)
                    {
                        canCast = false;
                        anim.SetTrigger("Blackhole_Trigger");
                        StartCoroutine(Cast("Spell 4"));
                        timerSpell4 = 0;

                    }
                }

                // Spell2 does not reset timerSpell2. The shield cooldown starts on release
                // instead.
                if (Input.GetMouseButtonDown(1))
                {
                    if (Time.timeScale != 0)
                    {
                        if (timerSpell2 >= Spell2Cooldown && !ShieldActive && canCast && !stunned)
                        {
                            anim.SetTrigger("Shield_Trigger");
                            anim.SetBool("Shield_Bool", true);
                            anim.SetBool("Idle_Bool", true);
                            Spell2();

                        }
                    }
                }

                // The release acts only if the shield was actually up, so the cooldown restarts
                // only after a real shield use.
                if (Input.GetMouseButtonUp(1))
                {
                    if (Time.timeScale != 0 && ShieldActive)
                    {
                        destroyShield();
                        anim.SetBool("Shield_Bool", false);
                        timerSpell2 = 0;
                    }
                }

                // Holding right and clicking left dashes from the shield. It needs 0.5 s since the
                // last dash and ShieldHP of at least 2. The same click also reaches the fireball
                // check below, but ShieldActive blocks it there.
                if (Input.GetMouseButton(1) && Input.GetMouseButtonDown(0))
                {
                    if (Time.timeScale != 0 && ShieldActive  && timebetweendash >= 0.5f && Shield.GetComponent<RefelctorShield>().ShieldHP >= 2)
                    {
                        anim.SetTrigger("Shield_Dash_Trigger");
                        ShieldDash();
                        timebetweendash = 0;
                    }
                }

                // A held button fires again as soon as the cooldown allows. With Spell1Cooldown
                // 0.5, that is two fireballs a second.
                if (Input.GetMouseButton(0))
                {
                    if (timerSpell1 >= Spell1Cooldown && Time.timeScale != 0 && !ShieldActive && canCast && !stunned)
                    {
                        anim.SetTrigger("Fireball_Trigger");
                        Spell1();

                    }
                }
            }
            else
            {


                // Gamepad buttons are read as held state, so a held bumper casts again whenever
                // the cooldown and canCast allow.
                if (gamepad.LeftBumper)
                {
                    if (timerSpell3 >= Spell3Cooldown && Time.timeScale != 0 && ShieldActive == false && canCast && !stunned)
                    {
                        canCast = false;
                        anim.SetTrigger("Shadowstep_Trigger");
                        StartCoroutine(Cast("Spell 3"));
                        timerSpell3 = 0;
                    }
                }

                if (gamepad.RightBumper)
                {
                    if (timerSpell4 >= Spell4Cooldown && Time.timeScale != 0 && ShieldActive == false && canCast && !stunned)
                    {
                        canCast = false;
                        anim.SetTrigger("Blackhole_Trigger");
                        StartCoroutine(Cast("Spell 4"));
                        timerSpell4 = 0;
                    }
                }

                if (gamepad.LeftTrigger)
                {

                    if (Time.timeScale != 0)
                    {
                        // Unlike the keyboard path, ShieldActive is not checked here. Spell2
                        // therefore runs again every frame while the trigger is held and the
                        // cooldown is met.
                        if (timerSpell2 >= Spell2Cooldown && canCast && !stunned)
                        {
                            anim.SetTrigger("Shield_Trigger");
                            Spell2();

                        }
                    }
                }

                // On release the cooldown restarts and the shield is hidden, even if the shield
                // never went up during the press.
                if (gamepad.LeftTrigger.WasReleased)
                {
                    if (Time.timeScale != 0)
                    {
                        timerSpell2 = 0;                        
                        destroyShield();
                    }
                }

                // While both triggers are held, a dash repeats at most every 0.5 s for as long as
                // ShieldHP stays at 2 or more. Unlike the keyboard path, this check includes
                // !stunned.
                if (gamepad.LeftTrigger && gamepad.RightTrigger)
                {
                    if (Time.timeScale != 0 && timebetweendash >= 0.5f && !stunned && Shield.GetComponent<RefelctorShield>().ShieldHP >= 2)
                    {
                        anim.SetTrigger("Shield_Dash_Trigger");

                        ShieldDash();
                        timebetweendash = 0;
                    }
                }

                // While the shield is up, ShieldActive blocks this right-trigger fireball even
                // though the same trigger drives the dash.
                if (gamepad.RightTrigger)
                {
                    if (timerSpell1 >= Spell1Cooldown && Time.timeScale != 0 && ShieldActive == false && canCast && !stunned)
                    {
                        anim.SetTrigger("Fireball_Trigger");
                        Spell1();
                    }
                }

            }
        }
        /// <summary>
        /// The fireball spawns at this object's position with the Player's rotation. It records the
        /// parent as source so that FireBall ignores hits on its own caster.
        /// </summary>
        void Spell1()
        {            
            timerSpell1 = 0;
            GameObject fireball = Instantiate(Spell1Prefab);
            fireball.transform.position = transform.position;
            fireball.transform.rotation = Player.transform.rotation;
            fireball.GetComponent<FireBall>().source = gameObject.transform.parent;
        }


        void Spell2()
        {                      
            Shield.GetComponent<BoxCollider>().enabled = true;
            Shield.GetComponent<MeshRenderer>().enabled = true;
            ShieldActive = true;
        }

        void destroyShield()
        {
            Shield.GetComponent<BoxCollider>().enabled = false;                                                
            Shield.GetComponent<MeshRenderer>().enabled = false;
            ShieldActive = false;
        }


        void Spell3()
        {
            timerSpell3 = 0;
               
            // The first child's renderer is enabled before the object is moved to this position
            // and turned to the Player's rotation. The caster is passed to whichever of Waterbomb
            // or ShadowStep is present.
            GameObject ObjectCreated = Instantiate(Spell3Prefab, new Vector3(0, -200, 0), transform.rotation);
            ObjectCreated.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
            ObjectCreated.transform.position = transform.position;
            ObjectCreated.transform.rotation = Player.transform.rotation;
            if (ObjectCreated.GetComponent<Waterbomb>())
            {
                ObjectCreated.GetComponent<Waterbomb>().source = gameObject.transform.parent;
            }
            if (ObjectCreated.GetComponent<ShadowStep>())
            {
                ObjectCreated.GetComponent<ShadowStep>().owner = gameObject.transform.parent;
                ObjectCreated.GetComponent<ShadowStep>().PlayerNumber = PlayerNumber;
            }
        }

        void Spell4()
        {
            timerSpell4 = 0;
            GameObject ObjectCreated = Instantiate(Spell4Prefab);
            ObjectCreated.transform.rotation = Player.transform.rotation;
            ObjectCreated.transform.position = transform.position;
            // The BlackHole uses source to skip pulling its caster until a collider leaves its
            // trigger.
            if (ObjectCreated.GetComponent<BlackHole>())
            {
                ObjectCreated.GetComponent<BlackHole>().source = gameObject.transform.parent;
            }
            
        }

        /// <summary>
        /// Speed is divided and then multiplied back by the same factor. For example, speed 6 with
        /// slowdown 2 becomes 3 for the duration and returns to 6. Overlapping slowdowns still
        /// restore the original speed once all of them finish.
        /// </summary>
        IEnumerator Slowdown(float duration)
        {
            Player.GetComponent<PlayerMovement>().speed = Player.GetComponent<PlayerMovement>().speed / slowdown;
            yield return new WaitForSeconds(duration);
            Player.GetComponent<PlayerMovement>().speed = Player.GetComponent<PlayerMovement>().speed * slowdown;
        }

        void ShieldDash()
        {
            // The impulse goes along this transform's forward, applied to the nearest Rigidbody on
            // this object or its parents. The shield then runs its own Dash.
            transform.GetComponentInParent<Rigidbody>().AddForce(transform.forward * DashPower, ForceMode.Impulse);
            Shield.GetComponent<RefelctorShield>().Dash();
        }

        /// <summary>
        /// The player is slowed during the wind-up, and the spell spawns after casttime. canCast
        /// returns 0.1 s later, so the next delayed cast comes no sooner than casttime + 0.1 s
        /// after the press. Names other than "Spell 3" and "Spell 4" fall back to Spell1.
        /// </summary>
        IEnumerator Cast(string spellToCast)
        {
            StartCoroutine(Slowdown(casttime));

            yield return new WaitForSeconds(casttime);
            switch (spellToCast)
            {
                case "Spell 3":
                    Spell3();
                    break;

                case "Spell 4":
                    Spell4();
                    break;

                default:
                    Spell1();
                    break;
            }
            yield return new WaitForSeconds(0.1f);
            canCast = true;
        }

    }
}
