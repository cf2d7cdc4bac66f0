/*
 * On each Fire1 press, spawns a bullet at this object and pushes it toward the world point under
 * the mouse, 10 units in front of the main camera.
 */
using UnityEngine;

namespace ValraTix {
    public class ForceShieldShootBall : MonoBehaviour {
        public Rigidbody bullet;
        public Transform origshoot;
        public float speed = 1000f;
        private float distance = 10f;

        // Update is called once per frame
        void Update() {
            if (Input.GetButtonDown("Fire1")) {
                Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
                mousePos    =   Camera.main.ScreenToWorldPoint(mousePos);

                Rigidbody projectile = Instantiate(bullet, transform.position, Quaternion.identity) as Rigidbody;
                projectile.transform.LookAt(mousePos);
                // AddForce uses the default Force mode, so speed acts as a force, not as a
                // velocity.
                projectile.AddForce(projectile.transform.forward * speed);
            }
        }
    }
}
