/*
 * Each physics step reads movement from a gamepad or from WASD, moves the rigidbody, turns it and
 * feeds the animator. A Controllnumber of 0 means keyboard and mouse, and any other value N binds
 * InControl device N-1 in Start. Keyboard players aim by casting a mouse ray onto the Floor layer,
 * while gamepad players aim with the right stick.
 */
using UnityEngine;
using InControl;

namespace CompleteProject
{
    
    public class PlayerMovement : MonoBehaviour
    {
        public int PlayerNumber;
        public int Controllnumber;

        public float speed = 6f;                    
	    private Vector3 movement;                   
        public float multi;
	    public Animator anim;                       
	    private Rigidbody playerRigidbody;
        public InputDevice gamepad;
	    int floorMask;                              
	    float camRayLength = 100f;                  
        
	    void Start()
	    {
		    floorMask = LayerMask.GetMask("Floor");
            Debug.Log(Controllnumber);
            // For example, Controllnumber 1 selects Devices[0]. A value of 0 leaves gamepad null,
            // which is why every gamepad read is guarded by the same test.
            if (Controllnumber != 0)
            {
                gamepad = InputManager.Devices[Controllnumber - 1];
            }
            Debug.Log(InControl.InputManager.Devices);
            anim = GetComponentInChildren<Animator>();
		    playerRigidbody = GetComponent<Rigidbody>();
	    }
        
        void FixedUpdate()
        {
            float h = 0;
            float v = 0;
            if (Controllnumber != 0)
            {
                h = gamepad.LeftStickX;
                v = gamepad.LeftStickY;
            }
            else
            {
                // W takes priority over S and A over D when both are held, so each axis is -1, 0
                // or 1.
                if (Input.GetKey(KeyCode.W))
                {
                    v = 1;
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    v = -1;
                }
                else { v = 0; }


                if (Input.GetKey(KeyCode.A)) { h = -1; }
                else  if (Input.GetKey(KeyCode.D)) { h = 1; }
                else { h = 0; }

           }
            Move(h, v);
            TurningControler();
            Animating(h, v);

        }

        void Move(float h, float v)
	    {
		    movement.Set(h, 0f, v);
		    // Example: h=1, v=1, speed 6 and deltaTime 0.02 give (0.12, 0, 0.12). multi then
		    // scales only z, so with multi 2 the z value becomes 0.24. Diagonal input is not
		    // normalised, so it is longer than a single axis.
		    movement = movement * speed * Time.deltaTime;
            movement.z *= multi;
		    playerRigidbody.MovePosition(transform.position + movement);
	    }
        void TurningControler()
        {
            // This stays zero for keyboard players, so Turning skips its stick branch and relies
            // on the mouse ray.
            Vector3 TurnDirection = new Vector3();
            if (Controllnumber != 0)
            {

                TurnDirection = new Vector3(gamepad.RightStickX, 0, gamepad.RightStickY);

            }
            Turning(TurnDirection);
        }

        void Turning(Vector3 TurnDirection)
	    {
            if (Controllnumber == 0)
            {
                Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit floorHit;



                // Rotation changes only when the ray hits the Floor layer within camRayLength.
                // Otherwise the previous facing is kept.
                if (Physics.Raycast(camRay, out floorHit, camRayLength, floorMask))
                {
                    Vector3 playerToMouse = floorHit.point - transform.position;
                    // Flattening y keeps the turn about the vertical axis even when the hit point
                    // is higher or lower than the player.
                    playerToMouse.y = 0f;
                    Quaternion newRotation = Quaternion.LookRotation(playerToMouse);
                    playerRigidbody.MoveRotation(newRotation);
                }
            }
            // A centred stick keeps the last rotation rather than snapping to a default.
            if (TurnDirection != Vector3.zero)
            {
                // Adding and then subtracting the position leaves TurnDirection unchanged, so this
                // is just the stick vector with y cleared.
                Vector3 newDir = (transform.position + TurnDirection) - transform.position;
                newDir.y = 0;
                Quaternion forward = Quaternion.LookRotation(newDir);
                playerRigidbody.MoveRotation(forward);
            }
        }

	    void Animating(float h, float v)
	    {
		    // Input is converted into the player's local space, so the animator sees forward and
		    // sideways motion relative to facing. For example, when the player faces world +x,
		    // pressing D gives a local z of 1.
		    Vector3 localVilocity = transform.InverseTransformDirection(new Vector3(h, 0, v));
		    // This is equivalent to h != 0 || v != 0.
		    bool isMoving = h != 0f && v == 0 || v != 0f;
		    // A damp time of 0.1 s smooths the blend values toward their targets instead of
		    // jumping.
		    anim.SetFloat("Speed_Float", localVilocity.z, 0.1f, Time.deltaTime);
		    anim.SetFloat("Direction_Float", localVilocity.x, 0.1f, Time.deltaTime);
		    anim.SetBool("Is_Moving_Bool", isMoving);
	    }

    }

}
