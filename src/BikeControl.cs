/*
 * Moves a bike by setting its transform directly each Update, with no physics body. Speed comes
 * from accel, steer turns the bike, a forward ray stops it at obstacles, and a downward ray keeps
 * it on the ground or lets it fall. With activeControl set, player input writes accel and steer;
 * otherwise they keep whatever other code sets. speed, airborne and crashedOnce are read by other
 * components, for example Player_Bonuses.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rides every bike. With activeControl the player's input sets accel and steer; otherwise they
/// stay as AI_Movement sets them. speed is in km/h.
/// </summary>
public class BikeControl : MonoBehaviour
{
    [System.Serializable]
    public class BikeSetting
    {
        public Transform bikerMan;
        public List<Transform> cameraSwitchView = new List<Transform>();
        [Tooltip("km/h")]
        public float LimitForwardSpeed = 120f;
        [Tooltip("km/h gained per second at full throttle")]
        public float bikePower = 30f;
        public float stiffness = 1f;
    }

    public BikeSetting bikeSetting = new BikeSetting();

    public bool activeControl;
    public bool tiltControls;

    [Range(-1, 1)]
    public float steer;
    [Range(-1, 1)]
    public float accel;

    public float speed;
    public bool crashedOnce;
    public bool airborne;

    public float turnSpeed = 45f;

    private float fallSpeed;
    private bool blocked;

    void Update()
    {
        if (activeControl)
        {
            accel = Input.GetAxis("Vertical");
            steer = tiltControls ? Input.acceleration.x : Input.GetAxis("Horizontal");
        }

        // Braking is twice as strong as throttle. With no input the bike coasts down at a quarter
        // of bikePower, so the default 30 loses 7.5 km/h per second.
        if (accel > 0)
        {
            speed += bikeSetting.bikePower * accel * Time.deltaTime;
        }
        else if (accel < 0)
        {
            speed += bikeSetting.bikePower * 2f * accel * Time.deltaTime;
        }
        else
        {
            speed -= bikeSetting.bikePower * 0.25f * Time.deltaTime;
        }
        // The clamp keeps speed between 0 and the limit, so the bike never reverses.
        speed = Mathf.Clamp(speed, 0, bikeSetting.LimitForwardSpeed);

        if (speed > 0)
        {
            // Turning happens only while moving, at up to steer × stiffness × 45 degrees per
            // second.
            transform.Rotate(new Vector3(0, Mathf.Clamp(steer, -1, 1) * bikeSetting.stiffness * turnSpeed * Time.deltaTime, 0));
        }

        // Dividing km/h by 3.6 gives units per second; 120 km/h is about 33.3.
        Vector3 move = transform.forward * (speed / 3.6f) * Time.deltaTime;
        RaycastHit hit;
        // The ray starts half a unit above the bike and reaches half a unit past this frame's
        // step. On a hit the bike moves to 0.5 short of the hit point and stops, and the log
        // prints only on the first frame of contact.
        if (speed > 0 && Physics.Raycast(transform.position + Vector3.up * 0.5f, move, out hit, move.magnitude + 0.5f))
        {
            if (!blocked)
            {
                Debug.Log(name + " crashed into " + hit.transform.name);
            }
            blocked = true;
            transform.position += move.normalized * (hit.distance - 0.5f);
            speed = 0;
            crashedOnce = true;
            // Returning here skips the ground check for this frame.
            return;
        }
        blocked = false;
        transform.position += move;

        // A ray from above the wheels keeps the bike on the road; with nothing below it falls.
        if (Physics.Raycast(transform.position + Vector3.up, -Vector3.up, out hit, 2.5f + fallSpeed * Time.deltaTime))
        {
            transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            fallSpeed = 0;
            airborne = false;
        }
        else
        {
            // Fall speed grows by 9.81 per second for as long as no ground is found.
            fallSpeed += 9.81f * Time.deltaTime;
            transform.position -= Vector3.up * fallSpeed * Time.deltaTime;
            airborne = true;
        }
    }
}
