/*
 * Sets the shader float _Highlighted to 1 while the mouse is over the collider and to 0 otherwise.
 */
using UnityEngine;

namespace TormeNia {
    public class highlightAnimated : MonoBehaviour {
        Material mat;

        // Use this for initialization
        void Start() {
            // Renderer.material gives this renderer its own instance, so other objects stay
            // unchanged.
            mat = GetComponent<Renderer>().material;
        }

        void OnMouseEnter() {
            switchhighlighted(true);
        }

        void OnMouseExit() {
            switchhighlighted(false);
        }

        void switchhighlighted(bool highlighted) {
            mat.SetFloat("_Highlighted", highlighted == true ? 1f : 0f);
        }
    }
}
