/*
 * Moves a shadow-step projectile straight ahead every frame. Its caster can teleport to it by
 * pushing the Spell1 axis for its PlayerNumber below zero a second time. It damages other players
 * it touches but skips its owner. It is destroyed after TimeAlive, on borders, or on obstacles
 * when killOnWalls is set.
 */
using UnityEngine;

namespace CompleteProject
{
    public class ShadowStep : MonoBehaviour
    {
        [HideInInspector]
        public int PlayerNumber;
        public int TravelSpeed;
        [HideInInspector]
        public Transform owner;

        public int Damage;

        bool recast;
        public bool killOnWalls;
        public float TimeAlive;



        // Start is called before the first frame update
        void Start()
        {    
            Destroy(this.gameObject, TimeAlive);
        }

        // Update is called once per frame
        void Update()
        {
            // The step is per frame, not per second, and it shrinks as TravelSpeed grows: a
            // TravelSpeed of 10 moves 0.1 units each frame.
            this.transform.position = this.transform.position + (this.transform.forward / TravelSpeed);
            if (PlayerNumber != 0)
            {
                if (Input.GetAxis("Spell1_" + PlayerNumber) < 0 && Time.timeScale != 0 && recast)
                {
                    Vector3 MovetoPosition = this.transform.position;
                    MovetoPosition.y = 0;
                    owner.position = MovetoPosition;
                    Destroy(this.gameObject);

                }
                // The axis must return to 0 once before a recast counts, so the press that cast
                // the spell doesn't teleport the owner at once.
                if (!recast && Input.GetAxis("Spell1_" + PlayerNumber) == 0)
                {
                    recast = true;
                }

            }

        }

        public void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                Physics.IgnoreCollision(other.GetComponent<Collider>(), this.GetComponent<SphereCollider>());
            }
            if (other.CompareTag("Player"))
            {
                if (owner == other.transform)
                {
                    return;
                }
                other.GetComponent<PlayerHealth>().currentHealth -= Damage;
            }
            else if (other.CompareTag("Obstacle") && killOnWalls || other.CompareTag("Border"))
            {
                Destroy(this.gameObject);
            }
        }
    }
}
