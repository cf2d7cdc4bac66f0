/*
 * Applies a parent BlackHole's Damage to players in this trigger at most once per that BlackHole's
 * cooldown, using its shared damageTimer. It destroys the parent on touching a Border, or an
 * Obstacle when killOnWalls is set.
 */
using UnityEngine;
namespace CompleteProject
{

    public class BlackHoleSelfdestruct : MonoBehaviour
    {
        public GameObject killparent;
        public bool killOnWalls;

        public void OnTriggerStay(Collider other)
        {
            // A Damage of 0 turns damage off. Resetting the shared timer means every player inside
            // shares one cooldown.
            if ((killparent.GetComponent<BlackHole>().Damage != 0) && other.CompareTag("Player") && killparent.GetComponent<BlackHole>().damageTimer >= killparent.GetComponent<BlackHole>().damageCooldown)
            {
                killparent.GetComponent<BlackHole>().damageTimer = 0;
                other.GetComponent<PlayerHealth>().currentHealth = other.GetComponent<PlayerHealth>().currentHealth - (killparent.GetComponent<BlackHole>().Damage);
            }
            if ((other.CompareTag("Obstacle") && killOnWalls) || other.CompareTag("Border"))
            {
                Destroy(killparent);
            }
        }
    }

}
