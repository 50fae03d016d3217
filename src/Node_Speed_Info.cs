using UnityEngine;

/// <summary>
/// Placed on a path node: tells AI_Movement to boost or brake there, by direction of travel.
/// </summary>
public class Node_Speed_Info : MonoBehaviour
{
    public enum typeOfSpeed { Increase, Decrease, ReverseInc, ReverseDec, IncReverseDec, DecReverseInc, BothInc, BothDec }

    public typeOfSpeed operation;

    [Tooltip("Seconds of braking after a decrease point")]
    public float breakTime;
}
