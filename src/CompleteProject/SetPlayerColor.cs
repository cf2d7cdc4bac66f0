/*
 * Gives both the staff mesh and the body mesh the material picked for this player, keyed by the
 * PlayerMovement slot number. A null entry leaves the prefab's own materials in place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CompleteProject
{
    public class SetPlayerColor : MonoBehaviour
    {
      
        public GameObject Staff;

        public GameObject Player;
        void Start()
        {


            int playernumber = GetComponent<PlayerMovement>().PlayerNumber;
            if (Static.ColorPlayer[playernumber] != null)
            {
         
                Staff.GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[playernumber];
                Player.GetComponent<SkinnedMeshRenderer>().material = Static.ColorPlayer[playernumber];

            }

        }
    }
}
