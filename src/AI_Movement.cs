/*
 * Drives an AI bike along a node path by writing steer and accel to the BikeControl on the same
 * object each frame. Start places the bike at the start node, scales the bike settings by the
 * chosen difficulty row and records the resulting forward limit. Update runs ManageSpeed, then
 * steers toward the target node, moves the index on when a node is reached or falls behind, and
 * lets speed nodes force a boost or a brake. ResetPosition respawns the bike when it crawls too
 * long or drifts too far vertically from its target. The race direction comes from comparing
 * startIndex and endIndex.
 */
using UnityEngine;
using System.Collections;

public class AI_Movement : MonoBehaviour
{
    BikeControl myBC;

    [Tooltip("The path we created for Ai!")]
    public AI_Path myPath;
    /// <summary>
    /// Distance between the current node and the current transform within which a node is said to be
    /// reached
    /// </summary>
    public float nodeFollowDistance = 0.1f;
    /// <summary>
    /// Index into myPath.nodes. In forward races the target is nodes[currentIndex]; in reverse
    /// races it is nodes[currentIndex - 1].
    /// </summary>
    public int currentIndex;
    [Tooltip("Read only!")]
    public Transform curTarget;
    /// <summary>
    /// Maximum distance in any direction from current transform position within which the current node should lie
    /// </summary>
    public float maxLeavableDist = 10f;
    /// <summary>
    /// Forward speed limit after the difficulty multiplier, set once in Start. The steer-band
    /// checks and the 10% low-speed check both scale against it.
    /// </summary>
    float maxAllowedSpeed;
    /// <summary>
    /// When AI falls this far from current target , it resets
    /// </summary>
    [Tooltip("When AI falls this far from current target , it resets")]
    public float fallDistance;
    /// <summary>
    /// A value between -1 and 1 depending on if we have to break , do noting or boost
    /// </summary>
    public float speed = 0.1f;
    /// <summary>
    /// When AI waits this long at current target , it resets
    /// </summary>
    [Tooltip("When AI waits this long at current target , it resets")]
    public float waitTime;
    /// <summary>
    /// Counts down from waitTime while the bike's speed is at or below 5 and refills on any faster
    /// frame; reaching 0 triggers ResetPosition.
    /// </summary>
    float timer;
    [Header("The speed to which bike must reach when passing a decrease speed point")]
    [Range(1, 2)]
    float originalBikeMaxSpeed;
    /// <summary>
    /// A value between 1 and 5 selecting the difficulty level to use
    /// </summary>
    [Range(1, 5)]
    public int Skill = 1;

    public bool useSpeedUp = true;
    public bool useSpeedDown = true;

    /// <summary>
    /// While true, ManageSpeed holds speed at -1. A decrease node sets it; RemoveNodeDecreaseEffect
    /// or the low-speed check in Update clears it.
    /// </summary>
    bool forcedDecrease;

    /// <summary>
    /// While true, ManageSpeed keeps full throttle even above a band's limit. A decrease node or
    /// the low-speed check clears it.
    /// </summary>
    [SerializeField]
    private bool forcedIncrease;

    [Header("Enter if you want to start", order = 1)]
    [Space(-12, order = 2)]
    [Header("from a custom start point ", order = 3)]
    public int startIndex;

    public bool startRacing = true;

    [Header("to a custom end point", order = 4)]
    public int endIndex;
    /// <summary>
    /// True when endIndex is below startIndex; the path is then walked toward lower indices.
    /// </summary>
    bool reverseRace;
    /// <summary>
    /// Set once the index reaches endIndex. From then on Update no longer writes steer or accel.
    /// </summary>
    public bool completedRace;

    private AI_Bike_Settings abs;

    public bool enablePositionLogging;

    /// <summary>
    /// Index at the previous reset. A second reset at the same index pushes the bike one node
    /// onward.
    /// </summary>
    int lastCurrentIndex;

    void Start()
    {
        currentIndex = startIndex;

        // Equal indices count as forward, so Update marks the race complete on its first frame.
        if (endIndex < startIndex)
        {
            reverseRace = true;
        }
        else
        {
            reverseRace = false;
        }

        if (!reverseRace)
        {
            // Places the bike one unit above the start node, facing its neighbour. A forward race
            // needs node startIndex + 1 to exist, and a reverse race needs startIndex of at least
            // 1.
            transform.position = myPath.nodes[startIndex].position + new Vector3(0, 1, 0);
            transform.LookAt(myPath.nodes[startIndex + 1]);
        }
        else if (reverseRace)
        {
            transform.position = myPath.nodes[startIndex].position + new Vector3(0, 1, 0);
            transform.LookAt(myPath.nodes[startIndex - 1]);
        }

        myBC = GetComponent<BikeControl>();
        abs = GetComponent<AI_Bike_Settings>();

        // Skill is 1-based: Skill 3 reads difficultyLevels[2]. The array must have at least Skill
        // entries.
        waitTime = abs.difficultyLevels[Skill - 1].waitTime;
        nodeFollowDistance = abs.difficultyLevels[Skill - 1].nodeFollowDistance;

        // The multipliers change the BikeControl settings in place. For example, a
        // LimitForwardSpeed of 100 with maxSpeedMultiplier 0.8 becomes 80, and that value becomes
        // maxAllowedSpeed.
        myBC.bikeSetting.LimitForwardSpeed *= abs.difficultyLevels[Skill - 1].maxSpeedMultiplier;
        myBC.bikeSetting.bikePower *= abs.difficultyLevels[Skill - 1].enginePowerMultiplier;
        myBC.bikeSetting.stiffness *= abs.difficultyLevels[Skill - 1].tyresStiffnessMultiplier;

        maxAllowedSpeed = myBC.bikeSetting.LimitForwardSpeed;
        timer = waitTime;
        originalBikeMaxSpeed = myBC.bikeSetting.LimitForwardSpeed;
    }

    void Update()
    {
        // Nothing runs until startRacing is true, so steer and accel are left untouched.
        if (!startRacing)
            return;

        if (!reverseRace)
        {
            // The node at endIndex is never targeted. With startIndex 0 and endIndex 5, nodes 0 to
            // 4 are followed, and completion is flagged when the index reaches 5.
            if (currentIndex < endIndex)
            {
                // ManageSpeed runs first so that the node checks below can override its speed
                // value in the same frame.
                ManageSpeed();

                curTarget = myPath.nodes[currentIndex];

                Vector3 pos = curTarget.position;

                Vector3 localPos = transform.InverseTransformPoint(pos);

                // At or below 10% of the limit, both forced flags clear and the throttle goes
                // full. With a limit of 80 the threshold is 8.
                if (myBC.speed <= maxAllowedSpeed * 0.1f)
                {
                    speed = 1;
                    forcedDecrease = false;
                    forcedIncrease = false;
                }

                // A non-negative local z means the target is ahead of the bike or level with it.
                if (localPos.z >= 0)
                {
                    if (Vector3.Distance(transform.position, pos) > nodeFollowDistance)
                    {
                        // Steer is the sideways offset divided by the full 3D distance, so it lies
                        // in -1 to 1. A target 3 units right and 4 ahead on level ground gives 3 /
                        // 5 = 0.6.
                        myBC.steer = localPos.x / localPos.magnitude;
                    }
                    else if (Vector3.Distance(transform.position, pos) <= nodeFollowDistance)
                    {
                        if (enablePositionLogging)
                        {
                            Debug.Log("Reached point " + myPath.nodes[currentIndex].name);
                        }

                        // Forward races boost on Increase, IncReverseDec and BothInc, and brake on
                        // Decrease, DecReverseInc and BothDec. A node with none of these leaves
                        // speed as ManageSpeed set it.
                        if (myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>() != null)
                        {
                            Node_Speed_Info nSI = myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>();

                            if (nSI.operation == Node_Speed_Info.typeOfSpeed.Increase
                             || nSI.operation == Node_Speed_Info.typeOfSpeed.IncReverseDec
                             || nSI.operation == Node_Speed_Info.typeOfSpeed.BothInc)
                            {
                                if (useSpeedUp)
                                {
                                    if (enablePositionLogging)
                                    {
                                        Debug.Log("Speed Boosted!");
                                    }
                                    forcedIncrease = true;
                                    forcedDecrease = false;
                                    speed = 1;
                                }
                            }
                            if (nSI.operation == Node_Speed_Info.typeOfSpeed.Decrease
                                || nSI.operation == Node_Speed_Info.typeOfSpeed.DecReverseInc
                                || nSI.operation == Node_Speed_Info.typeOfSpeed.BothDec)
                            {
                                if (useSpeedDown)
                                {
                                    if (enablePositionLogging)
                                    {
                                        Debug.Log("Break applied for " + nSI.breakTime + "s");
                                    }
                                    forcedDecrease = true;
                                    forcedIncrease = false;
                                    // The coroutine clears forcedDecrease after breakTime seconds.
                                    // If another brake node starts a second coroutine, each one
                                    // clears the flag at its own time.
                                    StartCoroutine(RemoveNodeDecreaseEffect(nSI.breakTime));
                                    speed = -1;
                                }
                            }
                        }
                        // The next index is parsed from the node's name, not taken from
                        // currentIndex. The text after the first five characters must be an
                        // integer: a suffix of 12 sends the bike to index 13. A name of five
                        // characters or fewer, or a non-numeric suffix, throws.
                        string index = myPath.nodes[currentIndex].gameObject.name.Substring(5);
                        currentIndex = int.Parse(index) + 1;
                    }
                }
                else if (localPos.z < 0 && Vector3.Distance(transform.position, pos) < maxLeavableDist)
                {
                    if (myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>() != null)
                    {
                        Node_Speed_Info nSI = myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>();

                        if (nSI.operation == Node_Speed_Info.typeOfSpeed.Increase
                            || nSI.operation == Node_Speed_Info.typeOfSpeed.IncReverseDec
                            || nSI.operation == Node_Speed_Info.typeOfSpeed.BothInc)
                        {
                            if (useSpeedUp)
                            {
                                if (enablePositionLogging)
                                {
                                    Debug.Log("Speed Boosted!");
                                }
                                forcedIncrease = true;
                                forcedDecrease = false;
                                speed = 1;
                            }
                        }
                        if (nSI.operation == Node_Speed_Info.typeOfSpeed.Decrease
                            || nSI.operation == Node_Speed_Info.typeOfSpeed.DecReverseInc
                            || nSI.operation == Node_Speed_Info.typeOfSpeed.BothDec)
                        {
                            if (useSpeedDown)
                            {
                                if (enablePositionLogging)
                                {
                                    Debug.Log("Break applied for " + nSI.breakTime + "s");
                                }
                                forcedDecrease = true;
                                forcedIncrease = false;
                                StartCoroutine(RemoveNodeDecreaseEffect(nSI.breakTime));
                                speed = -1;
                            }
                        }
                    }
                    else
                    {
                        // A passed node with no speed info sets the throttle to 0 for this frame.
                        speed = 0;
                    }
                    if (enablePositionLogging)
                    {
                        Debug.Log("Reached point " + myPath.nodes[currentIndex].name);
                    }
                    currentIndex += 1;


                }

                // Only continuous crawling resets the bike. With waitTime 3, three unbroken
                // seconds at speed 5 or less bring the timer to 0.
                if (myBC.speed <= 5)
                {
                    timer -= Time.deltaTime;
                }
                else
                    timer = waitTime;

                if (timer <= 0)
                {
                    timer = 0;
                    ResetPosition();
                }

                // Checked after the timer reset, so one frame can call ResetPosition twice. The
                // second call then sees an unchanged index and moves the bike one more node on.
                if (requireReseting())
                {
                    ResetPosition();
                }
                // Written last, so any node or reset override this frame reaches the bike.
                myBC.accel = speed;
            }
            else
            {
                completedRace = true;
            }
        }
        else if (reverseRace)
        {
            // A reverse race continues while the index is above endIndex and targets the node one
            // below it. With startIndex 5, node 4 is targeted first. Speed info and the name are
            // read from nodes[currentIndex].
            if (currentIndex > endIndex)
            {
                ManageSpeed();

                curTarget = myPath.nodes[currentIndex - 1];

                Vector3 pos = curTarget.position;

                Vector3 localPos = transform.InverseTransformPoint(pos);

                if (myBC.speed <= maxAllowedSpeed * 0.1f)
                {
                    speed = 1;
                    forcedDecrease = false;
                    forcedIncrease = false;
                }

                if (localPos.z >= 0)
                {
                    if (Vector3.Distance(transform.position, pos) > nodeFollowDistance)
                    {
                        myBC.steer = localPos.x / localPos.magnitude;
                    }
                    else if (Vector3.Distance(transform.position, pos) <= nodeFollowDistance)
                    {

                        if (enablePositionLogging)
                        {
                            Debug.Log("Reached point " + myPath.nodes[currentIndex].name);
                        }

                        if (myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>() != null)
                        {
                            Node_Speed_Info nSI = myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>();

                            // Reverse races boost on ReverseInc, DecReverseInc and BothInc, and
                            // brake on ReverseDec, IncReverseDec and BothDec.
                            if (nSI.operation == Node_Speed_Info.typeOfSpeed.ReverseInc
                                || nSI.operation == Node_Speed_Info.typeOfSpeed.DecReverseInc
                                || nSI.operation == Node_Speed_Info.typeOfSpeed.BothInc)
                            {
                                if (useSpeedUp)
                                {
                                    if (enablePositionLogging)
                                    {
                                        Debug.Log("Speed Boosted!");
                                    }
                                    forcedIncrease = true;
                                    forcedDecrease = false;
                                    speed = 1;
                                }
                            }
                            if (nSI.operation == Node_Speed_Info.typeOfSpeed.ReverseDec
                                || nSI.operation == Node_Speed_Info.typeOfSpeed.IncReverseDec
                                || nSI.operation == Node_Speed_Info.typeOfSpeed.BothDec)
                            {
                                if (useSpeedDown)
                                {
                                    if (enablePositionLogging)
                                    {
                                        Debug.Log("Break applied for " + nSI.breakTime + "s");
                                    }
                                    forcedDecrease = true;
                                    forcedIncrease = false;
                                    StartCoroutine(RemoveNodeDecreaseEffect(nSI.breakTime));
                                    speed = -1;
                                }
                            }
                        }

                        // Same name parsing as the forward branch, minus one: a suffix of 12 gives
                        // index 11.
                        string index = myPath.nodes[currentIndex].gameObject.name.Substring(5);
                        currentIndex = int.Parse(index) - 1;
                    }
                }
                else if (localPos.z < 0 && Vector3.Distance(transform.position, pos) < maxLeavableDist)
                {
                    if (myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>() != null)
                    {
                        Node_Speed_Info nSI = myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>();

                        if (nSI.operation == Node_Speed_Info.typeOfSpeed.ReverseInc
                         || nSI.operation == Node_Speed_Info.typeOfSpeed.DecReverseInc
                         || nSI.operation == Node_Speed_Info.typeOfSpeed.BothInc)
                        {
                            if (useSpeedUp)
                            {
                                // In this branch the boost and brake messages are logged whatever
                                // enablePositionLogging is set to.
                                Debug.Log("Speed Boosted!");
                                forcedIncrease = true;
                                forcedDecrease = false;
                                speed = 1;
                            }
                        }
                        if (nSI.operation == Node_Speed_Info.typeOfSpeed.ReverseDec
                         || nSI.operation == Node_Speed_Info.typeOfSpeed.IncReverseDec
                         || nSI.operation == Node_Speed_Info.typeOfSpeed.BothDec)
                        {
                            if (useSpeedDown)
                            {
                                Debug.Log("Break applied for " + nSI.breakTime + "s");
                                forcedDecrease = true;
                                forcedIncrease = false;
                                StartCoroutine(RemoveNodeDecreaseEffect(nSI.breakTime));
                                speed = -1;
                            }
                        }
                    }
                    else
                    {
                        speed = 0;
                    }

                    if (enablePositionLogging)
                    {
                        Debug.Log("Reached point " + myPath.nodes[currentIndex].name);
                    }
                    currentIndex -= 1;

                }

                if (myBC.speed <= 5)
                {
                    timer -= Time.deltaTime;
                }
                else
                    timer = waitTime;

                if (timer <= 0)
                {
                    timer = 0;
                    ResetPosition();
                }

                if (requireReseting())
                {
                    ResetPosition();
                }
                myBC.accel = speed;
            }
            else
            {
                completedRace = true;
            }
        }
    }

    /// <summary>
    /// Resets when the vertical gap to the target reaches fallDistance. With fallDistance 5, a bike
    /// at y 2 and a target at y 8 gives 6, so it resets. A fallDistance of 0 makes every frame
    /// reset.
    /// </summary>
    private bool requireReseting()
    {
        if (Mathf.Abs(transform.position.y - curTarget.position.y) >= fallDistance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first reset at an index only records it. A repeat at the same index steps one node in
    /// the race direction, so a bike that keeps failing at one spot is moved past it.
    /// </summary>
    private void ResetPosition()
    {
        Debug.Log("We resetted AI coz it was stuck at a point too long!");
        if (lastCurrentIndex != currentIndex)
        {
            lastCurrentIndex = currentIndex;
        }
        else if (lastCurrentIndex == currentIndex)
        {
            Debug.Log("Had to increase the current index coz AI was getting spawned again and again at the same point");
            if (!reverseRace)
            {
                currentIndex += 1;
            }
            else if (reverseRace)
            {
                currentIndex -= 1;
            }
        }
        // Deactivating the GameObject stops its running coroutines in Unity. A pending
        // RemoveNodeDecreaseEffect is dropped, and forcedDecrease then stays set until the
        // low-speed check clears it.
        gameObject.SetActive(false);
        if (!reverseRace)
        {
            // Needs currentIndex of at least 1 in either direction.
            transform.position = myPath.nodes[currentIndex - 1].position + new Vector3(0, 1, 0);
            transform.LookAt(myPath.nodes[currentIndex].position);
        }
        else if (reverseRace)
        {
            // In reverse, the bike respawns on nodes[currentIndex], facing its target one index
            // below.
            transform.position = myPath.nodes[currentIndex].position + new Vector3(0, 1, 0);
            transform.LookAt(myPath.nodes[currentIndex - 1].position);
        }
        // Full throttle so the respawned bike moves off; the next Update recomputes speed anyway.
        speed = 1;
        gameObject.SetActive(true);
        // The timer is refilled only when the wait timer caused the reset, since it was zeroed
        // then. A height reset leaves the timer as it was.
        if (timer <= 0)
        {
            timer = waitTime;
        }
    }

    IEnumerator RemoveNodeDecreaseEffect(float brakeTime)
    {
        yield return new WaitForSeconds(brakeTime);
        forcedDecrease = false;
    }

    /// <summary>
    /// Clears forcedIncrease after boostTime seconds, mirroring RemoveNodeDecreaseEffect.
    /// </summary>
    IEnumerator RemoveNodeIncreaseEffect(float boostTime)
    {
        yield return new WaitForSeconds(boostTime);
        forcedIncrease = false;
    }

    /// <summary>
    /// Chooses a fraction of maxAllowedSpeed by the size of steer. At 0.2 or less it uses
    /// Steer_Less_2, each further 0.2 band uses the next field, and above 1 it uses Steer_More_10.
    /// At or over that cap it brakes unless boosting; below the cap it gives full throttle. With a
    /// limit of 80, steer 0.5 and Steer_Less_6 at 0.5, the cap is 40, so a bike at 45 brakes.
    /// </summary>
    void ManageSpeed()
    {
        if (!forcedDecrease)
        {
            // Bands compare the size of the steer value, so left and right curves brake alike.
            float steer = Mathf.Abs(myBC.steer);
            if (steer <= 0.2f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_2)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1;
                    }
                    else
                    {
                        speed = 1;
                    }
                }
                else
                {
                    speed = 1;
                }
            }
            else if (steer > 0.2f && steer <= 0.4f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_4)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1;
                    }
                    else
                    {
                        speed = 1;
                    }
                }
                else
                {
                    speed = 1;
                }
            }
            else if (steer > 0.4f && steer <= 0.6f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_6)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1;
                    }
                    else
                    {
                        speed = 1;
                    }
                }
                else
                {
                    speed = 1;
                }
            }
            else if (steer > 0.6f && steer <= 0.8f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_8)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1;
                    }
                    else
                    {
                        speed = 1;
                    }
                }
                else
                {
                    speed = 1;
                }
            }
            else if (steer > 0.8f && steer <= 1)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_10)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1;
                    }
                    else
                    {
                        speed = 1;
                    }
                }
                else
                {
                    speed = 1;
                }
            }
            else if (steer > 1)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_More_10)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1;
                    }
                    else
                    {
                        speed = 1;
                    }
                }
                else
                {
                    speed = 1;
                }
            }
        }
        else
        {
            // A forced brake overrides every band until the flag clears.
            speed = -1;
        }
    }
}
