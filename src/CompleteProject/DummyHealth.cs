/*
 * Tracks a target's health, shows it on a UI slider and respawns the body after death. Update
 * shows the health fraction and, when health reaches zero, calls Death once. The doonce flag
 * blocks repeat calls until the three-second respawn coroutine restores the position recorded in
 * Awake, full health and the body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    public class DummyHealth : MonoBehaviour
    {
        public int startingHealth = 100;            
        public int currentHealth;
        public Slider healthSlider;

        public GameObject Body;

        private Vector3 startPos;

        private PlayerMovement playerMovement;
        private PlayerShooting playerShooting;

        bool doonce = true;

        void Awake ()
        {
            startPos = transform.position;
            currentHealth = startingHealth;
        }

        void Update()
        {
            
            // The float casts avoid integer division: 40 of 100 gives 0.4 instead of 0.
            float a = (float)currentHealth / (float)startingHealth;

            healthSlider.value = a;

            Debug.Log(a);

            if (currentHealth <= 0 && doonce)
            {
                Debug.Log("Dummy dead");
                doonce = false;
                Death();
            }
        }

        void Death()
        {
            StartCoroutine(respawndummy());

            Body.SetActive(false);
        }

         IEnumerator respawndummy()
        {
            yield return new WaitForSeconds(3f);
            transform.position = startPos;
            currentHealth = startingHealth;
            Body.SetActive(true);
            doonce = true;
        }
    }
}
