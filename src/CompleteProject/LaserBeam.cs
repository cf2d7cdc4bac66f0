/*
 * Damages colliders tagged Player or Dummy at a fixed interval while they stay inside this
 * trigger, with the damage and interval copied from the linked Laserstructure.
 */
using UnityEngine;
using CompleteProject;

namespace CompleteProject
{
    public class LaserBeam : MonoBehaviour
    {
        public Laserstructure laserstruct;

        //assigned nummers
        public int Damage = 12;

        public float TimeBetweenDamage;

        float TimeSinceLastDamage;

        void Start ()
        {
            // Overwrites the inspector defaults, so the values on laserstruct are the ones that
            // take effect.
            Damage = laserstruct.damage;
            TimeBetweenDamage = laserstruct.timebetweenDamage;
        }

        void Update ()
        {
            TimeSinceLastDamage += Time.deltaTime;
        }

        private void OnTriggerStay (Collider other)
        {
            if (other.CompareTag ("Player"))
            {
                // One timer serves both tags, so a hit on either restarts the wait for both. No
                // damage is dealt while timeScale is 0, and Time.deltaTime is then 0, so the timer
                // also stops growing.
                if (TimeSinceLastDamage >= TimeBetweenDamage && Time.timeScale != 0)
                {
                    TimeSinceLastDamage = 0;
                    other.GetComponent<PlayerHealth>().DoDamage(Damage);
                }
            }
            else if (other.CompareTag("Dummy"))
            {
                if (TimeSinceLastDamage >= TimeBetweenDamage && Time.timeScale != 0)
                {
                    TimeSinceLastDamage = 0;
                    other.GetComponent<DummyHealth>().currentHealth -= Damage;
                }
            }
        }
    }
}
