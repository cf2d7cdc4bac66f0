/*
 * Drives one falling meteor. Each frame it raycasts straight down and moves a hit indicator to the
 * floor point below it. On its first trigger contact it damages any PlayerHealth it touches,
 * shakes the camera, stops and hides itself, plays a sound and destroys itself after 2.5 seconds.
 */
using UnityEngine;

namespace CompleteProject
{
    public class meteorcolision : MonoBehaviour
    {
        public int Damage;
        public GameObject ExplosionParticle;
        public GameObject hitindicator;

        public void Update()
        {
            //raycast
            Ray floorray = new Ray(transform.position, Vector3.down);
            RaycastHit hit;

            if (Physics.Raycast(floorray, out hit))
            {
                if (hit.collider.CompareTag("Floor") || (hit.collider.CompareTag("Floor") && hit.collider.isTrigger))
                {
                    // The 0.2 lift keeps the indicator just above the floor surface.
                    hitindicator.transform.position = hit.point + new Vector3(0f, 0.2f, 0f);
                }
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<PlayerHealth>())
            {
                other.GetComponent<PlayerHealth>().DoDamage(Damage);
            }

            Vector3 rotate = new Vector3(0, 0, 10);
            Vector3 smooth = new Vector3(3, 3, 0);

            EZCameraShake.CameraShaker.Instance.ShakeOnce(.2f, 10f, .1f, .8f, smooth, rotate);
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            GetComponent<Rigidbody>().useGravity = false;
            // Child order matters here: the first two children are hidden and the third is shown
            // on impact.
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(true);
            // Disabling the collider stops further trigger hits during the 2.5 seconds before
            // destruction.
            GetComponent<SphereCollider>().enabled = false;
            GetComponent<AudioSource>().Play();
            Destroy(gameObject, 2.5f);
        }
    }
}
