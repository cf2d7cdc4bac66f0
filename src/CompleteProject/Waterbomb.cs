/*
 * Launches a water bomb with one impulse, then a coroutine pulses three times at 0.4 second
 * intervals, damaging and pushing every player in range each time. Only the first pulse spares
 * source; it is cleared afterwards so later pulses can hit the caster too. After the third pulse
 * the first child is hidden and the object is removed 0.3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CompleteProject
{
    public class Waterbomb : MonoBehaviour
    {
        [HideInInspector]
        public Transform source;
        public int Speed;

        Vector3 center;
        float radius;

        public float knockbackforce;
        public float Detonationtime;
        public int Damage;
        public bool CanBeReflected;
        public int StopingForce;
        public bool killOnWalls;
        public AudioSource sound1;
        public AudioSource sound2;
        // Start is called before the first frame update
        void Start()
        {
            if (CanBeReflected)
            {
                this.gameObject.tag = "Spell";
            }
            center = this.transform.position;
            // The radius is read once from the collider and reused for every pulse's overlap test.
            radius = this.GetComponent<SphereCollider>().radius;
            this.GetComponent<Rigidbody>().AddForce(this.transform.forward * Speed, ForceMode.Impulse);
            StartCoroutine(Bounceing());
            
        }
        IEnumerator Bounceing()
        {
            sound2.Play();
            yield return new WaitForSeconds(.4f);
            sound1.Play();
            Knocknback();
            source = null;
            yield return new WaitForSeconds(.4f);
            sound2.Play();
            Knocknback();
            yield return new WaitForSeconds(.4f);
            Knocknback();
            transform.GetChild(0).gameObject.SetActive(false);
            Destroy(this.gameObject, .3f);
        }

        void Knocknback()
        {
            // The center follows the bomb, so each pulse hits around wherever the bomb has moved.
            center = this.transform.position;
            transform.GetChild(1).GetChild(1).GetComponent<ParticleSystem>().Play();
            transform.GetChild(1).GetChild(0).GetComponent<ParticleSystem>().Play();
            Collider[] hitColliders = Physics.OverlapSphere(center, radius); 
            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (source == hitColliders[i].transform)
                {
                    continue;
                }
                if (hitColliders[i].GetComponent<Rigidbody>() && hitColliders[i].CompareTag("Player"))
                {
                    hitColliders[i].GetComponent<PlayerHealth>().DoDamage(Damage);
                    Vector3 pushforce = hitColliders[i].transform.position - this.transform.position;
                    pushforce.y = 0;
                    // The direction is flattened and normalized, so the push strength is
                    // knockbackforce regardless of distance.
                    hitColliders[i].GetComponent<Rigidbody>().AddForce(pushforce.normalized * knockbackforce, ForceMode.Impulse);
                }
            }
        }
    }
}
