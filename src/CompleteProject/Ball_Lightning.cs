using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// Projectile that pushes itself forward once at spawn, hurts and knocks back the first players
    /// it touches, and destroys itself after TimeAlive seconds.
    /// </summary>
    public class Ball_Lightning : MonoBehaviour
    {

        public int Damage;

        public float TravelSpeed;
        public int knockbackforce;

        public float TimeAlive;
        public bool CanBeReflected;
        public bool killOnWalls;


        // Start is called before the first frame update
        void Start()
        {
            // The "Spell" tag is what RefelctorShield looks for, so only reflectable projectiles
            // get it.
            if (CanBeReflected)
            {
                this.gameObject.tag = "Spell";
            }
            this.GetComponent<Rigidbody>().AddForce(this.transform.forward * TravelSpeed, ForceMode.Impulse);
            Destroy(this.gameObject, TimeAlive);
        }
        public void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                // Contact with anything that is not a player is switched off for this pair, so the
                // ball keeps flying through it unless it is a border, or a wall with killOnWalls.
                Physics.IgnoreCollision(other.GetComponent<Collider>(), this.GetComponent<SphereCollider>());
            }
            if (other.CompareTag("Player"))
            {
                other.GetComponent<PlayerHealth>().currentHealth -= Damage;
                // Distance is not normalized, so knockback grows with how far apart the centres
                // are; at 0.5 units and force 10 the impulse is 5.
                Vector3 knockbackdirection = (other.transform.position - this.transform.position) * knockbackforce;
                knockbackdirection.y = 0;
                other.GetComponent<Rigidbody>().AddForce(knockbackdirection, ForceMode.Impulse);
                
                Debug.Log("Knockbackfore ist"+ knockbackdirection);
            }
            else if (other.CompareTag("Obstacle") && killOnWalls || other.CompareTag("Border"))
            {
                Destroy(this.gameObject);
            }
        }
    }
}
