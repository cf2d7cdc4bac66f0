/*
 * Destroys its game object lifetime seconds after Start, five seconds by default.
 */
using UnityEngine;

namespace ValraTix {
    public class ForceShieldDestroyBall : MonoBehaviour {
        public float lifetime = 5f;

        // Use this for initialization
        void Start () {
            Destroy(gameObject, lifetime);
        }
    }
}
