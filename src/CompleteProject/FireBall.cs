/*
 * Fires a projectile with one forward impulse and destroys it after TimeAlive seconds, playing
 * destroySound. On trigger entry it damages and knocks back a player other than its caster,
 * subtracts Damage from a Dummy, or dies on a Border (or an Obstacle when killOnWalls is set).
 */
using System.Collections;
using UnityEngine;
namespace CompleteProject
{

    public class FireBall : MonoBehaviour
    {

        public float TravelSpeed;
        public int knockbackforce;
        [HideInInspector]
        public Transform source;
        public int Damage;
        public bool killOnWalls;
        public float TimeAlive;
        public AudioClip destroySound;
        void Start()
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * TravelSpeed, ForceMode.Impulse);
            StartCoroutine(KillObject());
        }

        public void OnTriggerEnter(Collider other)
        {
            // Non-player colliders have collisions with this sphere disabled, and the rest of the
            // method still runs for them. Dummies, borders and obstacles are then handled in the
            // else branches.
            if (!other.CompareTag("Player"))
            {
                Physics.IgnoreCollision(other.GetComponent<Collider>(), GetComponent<SphereCollider>());
            }

            if (other.CompareTag("Player"))
            {
                // Touching its own caster returns early, so the fireball keeps flying without
                // dealing damage or being destroyed.
                if (source == other.transform) return;
                if (other.GetComponent<PlayerHealth>())
                {
                    other.GetComponent<PlayerHealth>().DoDamage(Damage);
                }
                Vector3 Direction = (other.transform.position - transform.position) * knockbackforce;
                Direction.y = 0;
                // The push follows the fireball's own flight direction, scaled by knockbackforce
                // as an impulse, whatever the relative positions are.
                other.GetComponent<Rigidbody>().AddForce(transform.forward.normalized * knockbackforce, ForceMode.Impulse);
                Destroy(gameObject);
            }
            else if (other.CompareTag("Dummy"))
            {
                other.GetComponent<DummyHealth>().currentHealth = other.GetComponent<DummyHealth>().currentHealth - Damage;
                Destroy(gameObject);
            }
            else
            {
                if ((other.CompareTag("Obstacle") && killOnWalls) || other.CompareTag("Border"))
                {
                    AudioSource.PlayClipAtPoint(destroySound, transform.position);
                    Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// If the fireball is destroyed earlier by a hit, this coroutine stops along with it, so
        /// the timeout sound does not play.
        /// </summary>
        IEnumerator KillObject()
        {
            yield return new WaitForSeconds(TimeAlive);
            AudioSource.PlayClipAtPoint(destroySound, transform.position);
            Destroy(gameObject);
        }
    }

}
