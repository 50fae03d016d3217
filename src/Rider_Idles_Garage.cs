/*
 * Adds each frame's time and, on reaching idleTime, plays the next idleStates entry, wrapping
 * after the last; ForceResetAnimation restarts the cycle at entry 0.
 */
using UnityEngine;

/// <summary>
/// Plays the garage rider's idle animations in turn while enabled.
/// </summary>
public class Rider_Idles_Garage : MonoBehaviour
{
    public Animator riderAnimator;
    public string[] idleStates;
    public float idleTime = 4f;

    private int currentIdle;
    private float timer;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= idleTime)
        {
            timer = 0;
            currentIdle = (currentIdle + 1) % idleStates.Length;
            riderAnimator.Play(idleStates[currentIdle]);
        }
    }

    public void ForceResetAnimation()
    {
        currentIdle = 0;
        timer = 0;
        // Layer -1 and time 0 replay the state from its start.
        riderAnimator.Play(idleStates[0], -1, 0f);
    }
}
