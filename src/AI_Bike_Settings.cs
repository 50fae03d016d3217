/*
 * Holds difficulty rows, each with a wait time, follow distance and bike multipliers, plus six 0
 * to 1 fractions, one per steer band, that cap AI speed as a share of its limit.
 */
using UnityEngine;

public class AI_Bike_Settings : MonoBehaviour
{
    [System.Serializable]
    public class difficultyVariables
    {
        public string name;
        public float waitTime;
        public float nodeFollowDistance;
        public float maxSpeedMultiplier = 1;
        public float enginePowerMultiplier = 1;
        public float tyresStiffnessMultiplier = 1;
    }
    public difficultyVariables[] difficultyLevels;

    [Header("Speed checkers for multiplying", order = 1)]
    [Range(0,1)]
    [Space(-10, order = 2)]
    [Header("max speed in speed management", order = 3)]
    public float Steer_Less_2 = 1;
    [Range(0,1)]
    public float Steer_Less_4, Steer_Less_6, Steer_Less_8, Steer_Less_10, Steer_More_10;
}
