using UnityEngine;

/// <summary>
/// Keeps a fixed-angle camera at a scaled offset from the player, shifted a fraction of the way
/// toward the floor point under the mouse.
/// </summary>
public class CameraController : MonoBehaviour
{

    /* ###########################################################################
     * FIELDS
     * ########################################################################### */

    Transform playerPosition;
    Vector3 offset;

    int floorMask;

    [SerializeField] float smoothness = 3.5f;
    [SerializeField] float camRangeMultiplier = 0.3f;
    

    /* ###########################################################################
     * FUNCTIONS
     * ########################################################################### */

    // Use this for initialization
    void Start()
    {
        float cameraScale = 0.7f;
        transform.rotation = Quaternion.Euler( 40f, 45f, 0f );

        playerPosition = GameObject.FindGameObjectWithTag( "Player" ).transform;
        // Base offset scaled by 0.7, e.g. height 15.75 becomes about 11.0.
        offset = new Vector3( -9.59f, 15.75f, -16.63f ) * cameraScale;

        floorMask = LayerMask.GetMask( "Floor" );
    }

    // FixedUpdate runs at a fixed timestep
    private void FixedUpdate()
    {
        // Establish a RayCast to the mouse
        Ray cameraRay = Camera.main.ScreenPointToRay( Input.mousePosition );
        RaycastHit floorHit;

        // Only floor-layer hits within 100 units count; when the mouse is off the floor the camera
        // holds its last position.
        if ( Physics.Raycast( cameraRay, out floorHit, 100f, floorMask ) )
        {
            // Get vector to the mouse (on the floor) from the player.
            Vector3 returnVector = floorHit.point - playerPosition.position;

            // Move camera to this position (plus an offset)
            // Scale by the range multiplier, so it leans toward where the player is aiming
            Vector3 camPos = playerPosition.position + offset + returnVector * camRangeMultiplier;
            // Time.deltaTime inside FixedUpdate is the fixed step, so with 3.5 and a 0.02 step the
            // camera closes 7% of the gap each tick.
            transform.position = Vector3.Lerp( transform.position, camPos, smoothness * Time.deltaTime );
        }
    }
}
