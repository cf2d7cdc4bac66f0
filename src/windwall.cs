/*
 * Turns the wall's parent to a random yaw and pushes players in the trigger against the wall's
 * forward axis.
 */
using UnityEngine;

public class windwall : MonoBehaviour
{
    public int force;
    public ParticleSystem windemitter;

    private void Start()
    {
        float randomeulor = Random.Range(0, 360);
        gameObject.transform.parent.localEulerAngles = new Vector3(0, randomeulor, 0);
        // The particle start rotation is set from the same random angle, so the emitted wind lines
        // up with the wall.
        windemitter.startRotation = 0.017453292f * randomeulor;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Rigidbody>() && other.CompareTag("Player"))
        {
            other.GetComponent<Rigidbody>().AddForce(transform.forward.normalized * -1 * force);
        }
    }
}
