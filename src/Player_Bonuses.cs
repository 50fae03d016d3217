using UnityEngine;

/// <summary>
/// Seconds the player's bike spends in the air and at its top speed, for the race bonus.
/// </summary>
public class Player_Bonuses : MonoBehaviour
{
    public float totalAirTime;
    public float totalmsTime;

    private BikeControl myBC;

    void Start()
    {
        myBC = GetComponent<BikeControl>();
    }

    void Update()
    {
        if (!myBC.activeControl)
            return;

        if (myBC.airborne)
        {
            totalAirTime += Time.deltaTime;
        }
        if (myBC.speed >= myBC.bikeSetting.LimitForwardSpeed)
        {
            totalmsTime += Time.deltaTime;
        }
    }
}
