/*
 * Feeds a shield shader's hit effect: a collision sets _HitPosition in local space and sets
 * _HitTime to 500, which Update then counts down to zero.
 */
using UnityEngine;

namespace ValraTix {
    public class ForceShieldImpactDetection : MonoBehaviour {
        Material mat;
        float hitTime = 0f;
        // Use this for initialization
        void Start () {
            mat = GetComponent<Renderer>().material;
        }

        // Update is called once per frame
        void Update () {
            if(hitTime > 0f) {
                // The value falls by 1000 per second, so 500 reaches zero after half a second.
                hitTime -= Time.deltaTime * 1000f;

                if(hitTime < 0f) {
                    hitTime = 0f;
                }

                mat.SetFloat("_HitTime", hitTime);
            }
        }

        void OnCollisionEnter(Collision collision) {
            // Each contact overwrites the previous one, so only the last point of a collision
            // reaches the shader.
            foreach (ContactPoint contact in collision.contacts) {
                mat.SetVector("_HitPosition", (Vector4)transform.InverseTransformPoint(contact.point));
                hitTime = 500f;
                mat.SetFloat("_HitTime", hitTime);
            }
        }
    }
}
