/*
 * Moves the player each frame from a single move joystick through a CharacterController, and eases
 * a camera pivot and the model child to follow the stick. The stick's dominant axis picks the
 * mode: mostly forward drives the character ahead, pulling back gives no horizontal motion, and
 * mostly sideways sidesteps. Gravity and stored momentum are added, the total is scaled to one
 * frame and passed to Move. While grounded, the horizontal stick also yaws the body, and the pivot
 * and model tilt toward clamped angles, easing back once the stick is released.
 */
using UnityEngine;

public class MovementController : MonoBehaviour
{
    public JoystickController moveJoystick;
    public JoystickController rotateJoystick;
    public Transform cameraPivot;
    public float forwardSpeed = 2f;
    public float backwardSpeed = 0.5f;
    public float sidestepSpeed = 0.5f;
    public float jumpSpeed = 8.0f;
    public float inAirMultiplier = 0.25f;	// Limiter for ground speed while jumping
    public Vector2 rotationSpeed = new Vector2(50f, 25f);
    public float yMinLimit = -45f;
    public float yMaxLimit = 45f;
    public float xMinLimit = -25;
    public float xMaxLimit = 10;


    private Transform thisTransform;
    private CharacterController character;    // The CharacterController component attached to the player
    private Vector3 cameraVelocity;
    private Vector3 velocity;					// Used for continuing momentum while in air
    private Transform modelObject;

    /// <summary>
    /// Pitch accumulates across frames, while both yaws are rebuilt from the stick every frame; all
    /// three pass through ClampAngle.
    /// </summary>
    float rotationYAxis;
    float rotationXAxis;

    float modelRotationYAxis;

    float rotationMultiplier;

    /// <summary>
    /// Model's world rotation with its x and z quaternion components zeroed; the body eases toward
    /// it once the stick is released.
    /// </summary>
    private Quaternion difRotation;
    private bool isRunMode;



    
    public bool IsRunMode
    {
        get
        {
            return isRunMode;
        }

        set
        {
            isRunMode = value;
        }
    }

    /// <summary>
    /// Compares only the absolute forward or back component; for example, y -0.7 with walkSpeed 0.5
    /// returns true.
    /// </summary>
    public bool validateRunMode(float walkSpeed)
    {
        var normalizedPos = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(moveJoystick.position.y));
        if (normalizedPos.y >= walkSpeed)
        {
            return true;
        }
        return false;
    }

    // Use this for initialization
    void OnEnable()
    {
        // OnEnable runs before Start and again on every later enable. It takes the model child
        // only when a PlayerSpawn object exists, whereas Start takes it unconditionally.
        rotationMultiplier = 2f;
        thisTransform = GetComponent<Transform>();
        character = GetComponent<CharacterController>();
        GameObject spawnPlayer = GameObject.Find("PlayerSpawn");
        if (spawnPlayer)
        {
            modelObject = transform.GetChild(1);
        }
    }
    // Use this for initialization
    void Start()
    {
        rotationMultiplier = 2f;
        thisTransform = GetComponent<Transform>();
        character = GetComponent<CharacterController>();

        GameObject spawnPlayer = GameObject.Find("PlayerSpawn");
        if (spawnPlayer)
        {
            // When PlayerSpawn exists, this overrides whatever position the character had before
            // its first frame.
            thisTransform.position = spawnPlayer.transform.position;
        }
        modelObject = transform.GetChild(1);
    }

    /// <summary>
    /// Disabling the component stops Update, so the character no longer moves or rotates.
    /// </summary>
    private void OnEndGame()
    {
        moveJoystick.Disable();
        rotateJoystick.Disable();
        enabled = false;
    }
    /// <summary>
    /// Example: stick y 0.5 and speed 4 set forwardSpeed to 2.
    /// </summary>
    public void setForwardSpeed(float speed)
    {
        var normalizedPos = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(moveJoystick.position.y));

        forwardSpeed = normalizedPos.y * speed;
    }

    // Update is called once per frame
    void Update()
    {
        // Without a move joystick, the character gets no movement, gravity or rotation at all.
        if (moveJoystick == null)
        {
            return;
        }

        Vector3 directionVector = new Vector3(moveJoystick.position.x, 0, moveJoystick.position.y);
        // The stick becomes a direction in the character's space, flattened and normalized, so
        // only the multipliers below set its length; a centred stick stays zero.
        Vector3 movementSpeedAndDirection = thisTransform.TransformDirection(directionVector);


        movementSpeedAndDirection.y = 0; // nullify any y-axis speed
        movementSpeedAndDirection.Normalize();

        Vector3 cameraDirectionVector = Vector3.zero;

        Vector2 normalizedPos = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(moveJoystick.position.y));

        // Stick (0.3, 0.8) takes this branch and (0.8, 0.3) sidesteps; equal components also
        // sidestep.
        if (normalizedPos.y > normalizedPos.x)
        {
            //if you are moving forward
            if (moveJoystick.position.y > 0/*make sure you have enough energy to run*/
                && Singleton<LevelController>.Instance.hasEnoughEnergy())
            {
                // Speed is forwardSpeed × |y| × 2; forwardSpeed 2 with y 0.5 gives 2 units per
                // second before gravity.
                movementSpeedAndDirection *= forwardSpeed * normalizedPos.y*2;
                cameraDirectionVector.z = -moveJoystick.position.y * 0.25f;
                cameraDirectionVector.x = -moveJoystick.position.x * 0.5f;
                isRunMode = true;
            }
            else
            {
                isRunMode = false;

                //else you are just walking
                if (moveJoystick.position.y > 0) //forward
                {
                    movementSpeedAndDirection *= forwardSpeed * normalizedPos.y*2;
                    cameraDirectionVector.z = -moveJoystick.position.y * 0.5f;
                    cameraDirectionVector.x = -moveJoystick.position.x * 0.5f;
                }
                else//backward
                {
                    // Pulling back leaves only the camera's sideways offset and sets forwardSpeed
                    // to -0.01.
                    forwardSpeed = -0.01f;
                    movementSpeedAndDirection *= backwardSpeed * 0;
                    cameraDirectionVector.x = -moveJoystick.position.x * 0.5f;
                    
                }
             
              
            }
          
        }else { 
                // The field is set to 2 before use on every sidestep, so the speed is 2 × |x|.
                sidestepSpeed = 2;
                movementSpeedAndDirection *= sidestepSpeed * normalizedPos.x;
                cameraDirectionVector.x = -moveJoystick.position.x * 0.5f;
            }

        // Gravity is added as a constant velocity each frame, not accumulated, and halved in the
        // air. Airborne horizontal speed is scaled by inAirMultiplier times the current speed.
        if (character.isGrounded)
        {
            movementSpeedAndDirection += Physics.gravity;
        }
        else
        {
            movementSpeedAndDirection += Physics.gravity / 2;
            cameraDirectionVector.z = -jumpSpeed * 0.25f;
            movementSpeedAndDirection.x *= inAirMultiplier * character.velocity.magnitude;
            movementSpeedAndDirection.z *= inAirMultiplier * character.velocity.magnitude;
        }

        // velocity is cleared below whenever the move ends grounded.
        movementSpeedAndDirection += velocity;

        // Scaling by deltaTime turns the per-second velocity into this frame's displacement.
        movementSpeedAndDirection *= Time.deltaTime;

        character.Move(movementSpeedAndDirection);

        if (character.isGrounded)
        {

            velocity = Vector3.zero;
        }



        // Perform camera movement

        Vector3 newCameraPosition = cameraPivot.localPosition;
        // The smooth time scales with deltaTime: at 60 fps it is 1.6 s for x and 2.4 s for z.
        newCameraPosition.x = Mathf.SmoothDamp(newCameraPosition.x, cameraDirectionVector.x, ref cameraVelocity.x, Time.deltaTime * 24.0f * 4.0f);
        newCameraPosition.z = Mathf.SmoothDamp(newCameraPosition.z, cameraDirectionVector.z, ref cameraVelocity.z, Time.deltaTime * 36.0f * 4.0f);
        cameraPivot.localPosition = newCameraPosition;

        // Process Rotation
        if (character.isGrounded)
        {
            // Yaw per frame is x × rotationSpeed.x × deltaTime / 1.1 × rotationMultiplier; a full
            // stick with 50 at 60 fps turns about 1.5 degrees. The y term is multiplied by zero.
            Vector3 direction = moveJoystick.position;
            direction.x *= rotationSpeed.x;
            direction.y *= rotationSpeed.y * 0;
            direction *= Time.deltaTime / 1.1f;
            thisTransform.Rotate(0, direction.x * rotationMultiplier, 0, Space.World);

            if (moveJoystick.position != Vector2.zero)
            {
                // Example: stick x 0.5 gives a pivot yaw of 60, clamped to 45, and a model yaw of
                // 80, which lies within ±90.
                rotationXAxis -= (moveJoystick.position.y) * 40;
                rotationYAxis = (moveJoystick.position.x) * 120;

                modelRotationYAxis = (moveJoystick.position.x) * 160;

                rotationXAxis = ClampAngle(rotationXAxis, xMinLimit, xMaxLimit);
                rotationYAxis = ClampAngle(rotationYAxis, yMinLimit, yMaxLimit);
                modelRotationYAxis = ClampAngle(modelRotationYAxis, 2 * yMinLimit, 2 * yMaxLimit);


                Quaternion rotPivot = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
                Quaternion rotModel = Quaternion.Euler(rotationXAxis, modelRotationYAxis, 0);


                cameraPivot.localRotation = Quaternion.Lerp(cameraPivot.localRotation, rotPivot, Time.deltaTime * 1.5f);
                modelObject.localRotation = Quaternion.Lerp(modelObject.localRotation, rotModel, Time.deltaTime * 1.5f);
                difRotation = modelObject.rotation;
                difRotation.z = 0;
                difRotation.x = 0;
            }
            else//reset rotation
            {
                // With the stick released, a positive forwardSpeed becomes -0.01 and run mode is
                // cleared; the pivot and model ease back to identity, and the body eases toward
                // difRotation.
                if (forwardSpeed > 0)
                {
                    forwardSpeed = -0.01f;
                }
                isRunMode = false;
                rotationXAxis = 0;
                rotationYAxis = 0;
                cameraPivot.localRotation = Quaternion.Lerp(cameraPivot.localRotation, Quaternion.identity, Time.deltaTime);
                modelObject.localRotation = Quaternion.Lerp(modelObject.localRotation, Quaternion.identity, Time.deltaTime);
                transform.localRotation = Quaternion.Lerp(transform.localRotation, difRotation, Time.deltaTime);
            }
        }

    }
    /// <summary>
    /// Angles below 90 or above 270 are shifted into -180..180 together with the limits, clamped,
    /// then returned in 0..360. Example: 300 with limits -25 and 10 becomes -60, is clamped to -25,
    /// and returns 335. Angles from 90 to 270 are clamped unshifted, so 100 becomes 10.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if ((angle < 90) || (angle > 270))
        {       // if angle in the critic region...
            if (angle > 180) angle -= 360;  // convert all angles to -180..+180
            if (max > 180) max -= 360;
            if (min > 180) min -= 360;
        }
        angle = Mathf.Clamp(angle, min, max);
        if (angle < 0) angle += 360;  // if angle negative, convert to 0..360
        return angle;
    }
}
