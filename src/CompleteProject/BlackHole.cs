/*
 * Launches a black-hole sphere with one forward impulse and destroys it after TimeAlive seconds.
 * While a Player-tagged rigidbody other than its source stays in the trigger, it pulls that body
 * toward the hole's centre. The damageTimer counts up each frame, and BlackHoleSelfdestruct reads
 * and resets it to pace damage.
 */
using UnityEngine;
namespace CompleteProject
{
    public class BlackHole : MonoBehaviour
    {
        [HideInInspector]
        public Transform source;

        public int Speed;
        Vector3 center;
        float radius;
        public int Damage;
        public bool CanBeReflected;
        public float pullforce;
        public bool killOnWalls;
        public float TimeAlive;

        [HideInInspector]
        public float damageTimer;
        public float damageCooldown;
        void Start()
        {
            if (CanBeReflected)
            { gameObject.tag = "Spell"; }
            center = transform.position;
            radius = GetComponent<SphereCollider>().radius;
            GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);
            Destroy(gameObject, TimeAlive);
        }

        void OnTriggerStay(Collider other)
        {
            // The caster is skipped only until a collider leaves the trigger. OnTriggerExit then
            // clears source, and after that the caster is pulled like any other player.
            if (source == other.transform) return;
            if (other.GetComponent<Rigidbody>() && (other.CompareTag("Player")))
            {
                // Multiplying by -1 reverses the player-from-hole vector, so the normalised force
                // points from the player toward the hole.
                Vector3 difference = (other.transform.position - transform.position) * -1;
                Vector3 Direction = difference;
                other.GetComponent<Rigidbody>().AddForce(Direction.normalized * pullforce, ForceMode.Force);
                
            }
        }

        void OnTriggerExit(Collider other)
        {
            if(source != null)
            source = null;
        }
        // Update is called once per frame
        void Update()
        {
            // Counting stops one frame after passing the cooldown, so the timer stays just above
            // damageCooldown until it is reset to 0.
            if(damageTimer<= damageCooldown)
            {
                damageTimer += Time.deltaTime;
            }
        }
    }

}
