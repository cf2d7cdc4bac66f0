/*
 * Pulls players inside the trigger toward its center and spins them around it.
 */
using UnityEngine;

public class quicksand : MonoBehaviour
{
    public float pullforce;
    public float rotation;

    private void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Rigidbody>() && other.CompareTag("Player"))
        {
            Vector3 forceDirection = (other.transform.position - transform.position) * -1;
            other.GetComponent<Rigidbody>().AddForce(forceDirection.normalized * pullforce);
            // The turn step shrinks with distance. For example, rotation 10 at a distance of 2
            // gives -5 degrees per physics step.
            other.transform.RotateAround(transform.position, Vector3.up, rotation / -forceDirection.magnitude);
        }
    }
}
