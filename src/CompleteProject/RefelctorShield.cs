/*
 * Runs a player's reflector shield. ShieldHP picks the shield's material and regenerates over
 * time, and each spell that enters is sent back and costs a point. A dash briefly turns the shield
 * into a pushing attack. Update adds one point every 3 seconds while below 3 and advances
 * knockbacktime; Dash resets knockbacktime so OnTriggerStay can push players for 0.3 seconds. Dash
 * also schedules a 2-point cost after 0.3 seconds, with spell hits free until then, and clears the
 * list of pushed players after one second. When ShieldHP reaches 0 or less, StunPlayer freezes the
 * parent's movement and shooting for stuntime real seconds, then restarts the shield at 1 point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CompleteProject
{
    public class RefelctorShield : MonoBehaviour
    {
        private bool CanBeDamaged = true;
        public List<Material> states = new List<Material>();
        public Animator anim;
        public float stuntime = 1;
        public int ShieldHP;
        public float shieldHealthRegeneration;

        public GameObject gunBarrelEnd;
        private float knockbacktime;
        public int knockbackforce;
        public int damage;
        /// <summary>
        /// Players already pushed during the current dash, so each collider is hit only once per
        /// dash; ResetPushbackList empties it.
        /// </summary>
        List<Collider> pushedPlayers = new List<Collider>();
        float tempSpeed;

        public ParticleSystem stunparticle;
        // Update is called once per frame
        void Update()
        {
            ChangeShieldColor();

            // At 3 HP or more the timer stays at 0. Below 3 it adds one point per 3 seconds, so 1
            // HP becomes 3 HP after 6 seconds.
            if (ShieldHP < 3)
            {
                shieldHealthRegeneration += Time.deltaTime;

                if (shieldHealthRegeneration >= 3)
                {
                    shieldHealthRegeneration = 0;
                    ShieldHP++;
                }
            }
            else shieldHealthRegeneration = 0;
            // Counts up only until just past 0.4, and Dash sets it back to 0, which opens the 0.3
            // second push window in OnTriggerStay.
            if (knockbacktime <= .4f)
            {
                knockbacktime += Time.deltaTime;
            }

        }


        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Spell"))
            {
                if(other.GetComponent<FireBall>())    //die Flammen von der Spawnposition speichern, sodass der  Schild die Flammen Zurückschießt
                {
                    other.GetComponent<FireBall>().source = this.transform;
                }
                if (CanBeDamaged)
                {
                    ShieldHP--;
                }
                // The spell's velocity is cleared and replaced by an impulse opposite to it, so
                // the spell flies back the way it came.
                Vector3 old = other.GetComponent<Rigidbody>().velocity;
                other.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                other.GetComponent<Rigidbody>().AddForce(old * -1, ForceMode.Impulse);
            }
            // This check runs on every trigger entry, not only on spells.
            if (ShieldHP <= 0) StartCoroutine(StunPlayer());
            ChangeShieldColor();
        }
        private void OnTriggerStay(Collider other)
        {
            if (knockbacktime <= .3f)
            {
                if (other.CompareTag("Player") && !pushedPlayers.Contains(other))
                {
                    Vector3 direction = this.transform.forward;
                    // Each successful push gains a point, so ShieldHP can rise above 3.
                    ShieldHP++;
                    other.GetComponent<PlayerHealth>().DoDamage(damage);
                    direction.y = 0;
                    other.GetComponent<Rigidbody>().AddForce(direction * knockbackforce, ForceMode.Impulse);
                    pushedPlayers.Add(other);
                }
            }
        }
        void disablePlayerFuntions()
        {
            stunparticle.Play();
            // Speed is stored so it can be restored after the stun; a second stun before the first
            // ends keeps the speed stored by the first.
            if (!gunBarrelEnd.GetComponent<PlayerShooting>().stunned) tempSpeed = GetComponentInParent<PlayerMovement>().speed;
            GetComponentInParent<PlayerMovement>().speed = 0;
            gunBarrelEnd.GetComponent<PlayerShooting>().stunned = true;
            GetComponent<MeshRenderer>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
            shieldHealthRegeneration = 0;
        }
        void enablePlayerFuntions()
        {
            ShieldHP = 1;
            shieldHealthRegeneration = 0;
            GetComponentInParent<PlayerMovement>().speed = tempSpeed;
            gunBarrelEnd.GetComponent<PlayerShooting>().stunned = false;
        }
        void ChangeShieldColor()
        {
            switch (ShieldHP)
            {
                case 1:
                    GetComponent<MeshRenderer>().material = states[0];
                    break;
                case 2:
                    GetComponent<MeshRenderer>().material = states[1];
                    break;
                // Values of 3 or more, and also 0 or below, fall here and use states[2].
                default:
                    GetComponent<MeshRenderer>().material = states[2];
                    break;

            }
        }
        IEnumerator StunPlayer()
        {
            anim.SetTrigger("Shield_Stun_Trigger");
            disablePlayerFuntions();
            // Uses real time, so the stun length ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(stuntime);
            enablePlayerFuntions();
            

        }
        public void Dash()
        {
            StartCoroutine(ResetPushbackList());
            StartCoroutine(DecreaseHP());
            knockbacktime = 0;
            ChangeShieldColor();
        }
        IEnumerator ResetPushbackList()
        {
            yield return new WaitForSecondsRealtime(1);
            pushedPlayers.Clear();
        }
        IEnumerator DecreaseHP()
        {
            CanBeDamaged = false;
            // Uses scaled time, unlike ResetPushbackList. For example, at 3 HP a dash leaves 1 HP,
            // or 2 HP if one push landed in the meantime.
            yield return new WaitForSeconds(.3f);
            ShieldHP -=2;
            if (ShieldHP <= 0) StartCoroutine(StunPlayer());
            CanBeDamaged = true;
        }
    }

}
