/*
 * Keeps the race clock and the player's rank, reading the level list, current level index,
 * checkpoint count and player bikes from the Menu_Manager on the same object. InitializeScoreboard
 * must run first: it records the current checkpoint count, sets the clock and starts it. Each
 * Update advances the clock and recomputes the rank against the level's rivals.
 */
using UnityEngine;

/// <summary>
/// Beside Menu_Manager: the race clock (counting up in a sprint, down in a checkpoint race) and
/// the player's place among the level's rivals.
/// </summary>
public class Rank_Manager : MonoBehaviour
{
    public float passedTime;
    public int lastPlayerRank = 1;

    private bool timerOn;
    private int countedCheckPoints;
    private Menu_Manager theMM;

    void Awake()
    {
        theMM = GetComponent<Menu_Manager>();
    }

    public void InitializeScoreboard()
    {
        countedCheckPoints = theMM.checkPointsPassed;
        // A checkpoint race counts down from the level's startTime; a sprint counts up from 0.
        passedTime = theMM.checkPointRace ? theMM.allLevels[theMM.currentLevelIndex].startTime : 0f;
        lastPlayerRank = 1;
        StartTimer(true);
    }

    public void StartTimer(bool flag)
    {
        timerOn = flag;
    }

    public void RewardedRescue()
    {
        passedTime = theMM.allLevels[theMM.currentLevelIndex].startTime;
        StartTimer(true);
    }

    void Update()
    {
        if (!timerOn)
            return;

        Menu_Manager.levels level = theMM.allLevels[theMM.currentLevelIndex];
        if (theMM.checkPointRace)
        {
            // Each checkpoint passed since the last frame adds timePerCP, e.g. two at 5.5 add 11
            // seconds, minus the frame time.
            passedTime += (theMM.checkPointsPassed - countedCheckPoints) * level.timePerCP - Time.deltaTime;
            countedCheckPoints = theMM.checkPointsPassed;
            // When time runs out, the clock stops, the player bikes lose input, the game pauses
            // through timeScale 0 and the rewarded screen opens. RewardedRescue refills the clock
            // but does not reset timeScale.
            if (passedTime <= 0)
            {
                passedTime = 0;
                StartTimer(false);
                foreach (BikeControl bc in theMM.playerBikes)
                {
                    bc.activeControl = false;
                }
                Time.timeScale = 0;
                theMM.EnableRewardedScreen(true);
            }
        }
        else
        {
            passedTime += Time.deltaTime;
        }

        playerPosition player = FindObjectOfType<playerPosition>();
        float playerProgress = Progress(player.transform, player.myPath.nodes[player.currentIndex], player.myPath, level.startPoint);
        // The rank starts at 1 and goes up by one for each rival that has finished or is further
        // along.
        lastPlayerRank = 1;
        foreach (GameObject g in level.opponents)
        {
            AI_Movement ai = g.GetComponent<AI_Movement>();
            if (ai.completedRace || Progress(ai.transform, ai.curTarget, ai.myPath, level.startPoint) > playerProgress)
            {
                lastPlayerRank++;
            }
        }
    }

    /// <summary>
    /// Nodes from the start to the node being approached, less the distance still to it.
    /// </summary>
    float Progress(Transform bike, Transform target, AI_Path path, int startIndex)
    {
        if (target == null)
            return 0;
        // Each node counts 1000 units, so reaching a later node outweighs any distance. Abs
        // handles reverse levels: starting at node 10 and approaching node 7 gives 3 × 1000 minus
        // the remaining distance.
        return Mathf.Abs(path.nodes.IndexOf(target) - startIndex) * 1000f - Vector3.Distance(bike.position, target.position);
    }
}
