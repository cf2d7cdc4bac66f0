/*
 * Acts as a trigger on a child of a projectile. It destroys the parent on borders, or on obstacles
 * when the parent Waterbomb or BlackHole has killOnWalls set, and it applies a BlackHole's damage
 * over time.
 */
using UnityEngine;
using CompleteProject;

public class projectilesKillzone : MonoBehaviour
{
    bool killOnWalls;
    GameObject killparent;
    // Start is called before the first frame update
    void Start()
    {
        killparent = transform.parent.gameObject;
        if (GetComponentInParent<Waterbomb>()) killOnWalls = GetComponentInParent<Waterbomb>().killOnWalls;
        else if (GetComponentInParent<BlackHole>()) killOnWalls = GetComponentInParent<BlackHole>().killOnWalls;
        else killOnWalls = false;
    }
    private void OnTriggerEnter(Collider other)
    {
        // Because && binds before ||, touching a border always destroys the parent.
        if (other.CompareTag("Obstacle") && killOnWalls || other.CompareTag("Border"))
        {
            Destroy(killparent);
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (killparent.GetComponent<BlackHole>() && killparent.GetComponent<BlackHole>().Damage != 0 && killparent.GetComponent<BlackHole>().damageTimer >= killparent.GetComponent<BlackHole>().damageCooldown)
        {
            if (other.CompareTag("Player"))
            {
                other.GetComponent<PlayerHealth>().DoDamage(killparent.GetComponent<BlackHole>().Damage);
                // The timer lives on the BlackHole, so only one player is hit per cooldown even
                // when several are inside.
                killparent.GetComponent<BlackHole>().damageTimer = 0;
            }
        }
    }
}
