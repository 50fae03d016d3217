using UnityEngine;

/// <summary>
/// Follows the player's bike along myPath from startIndex to endIndex: each node reached is a
/// checkpoint in a checkpoint race, and the node where AI_Movement completes, the one before
/// endIndex going forward and endIndex itself in reverse, finishes the race.
/// </summary>
public class playerPosition : MonoBehaviour
{
    public AI_Path myPath;
    public int startIndex;
    public int endIndex;
    [Tooltip("Read only! The node being approached")]
    public int currentIndex;
    public float reachDistance = 4f;

    private int direction;
    private bool finished;
    private BikeControl myBC;
    private Menu_Manager theMM;

    public void InitializeValues()
    {
        myBC = GetComponent<BikeControl>();
        theMM = FindObjectOfType<Menu_Manager>();

        direction = endIndex < startIndex ? -1 : 1;
        currentIndex = startIndex + direction;
        finished = false;

        transform.position = myPath.nodes[startIndex].position + new Vector3(0, 1, 0);
        transform.LookAt(myPath.nodes[currentIndex]);
    }

    void Update()
    {
        if (finished)
            return;

        Vector3 node = myPath.nodes[currentIndex].position;
        Vector3 along = node - myPath.nodes[currentIndex - direction].position;
        if (Vector3.Distance(transform.position, node) <= reachDistance || Vector3.Dot(transform.position - node, along) > 0)
        {
            if (theMM.checkPointRace)
            {
                theMM.checkPointsPassed++;
            }

            if (currentIndex == (direction > 0 ? endIndex - 1 : endIndex))
            {
                FinishRace();
            }
            else
            {
                currentIndex += direction;
            }
        }
    }

    void FinishRace()
    {
        finished = true;
        myBC.activeControl = false;
        theMM.ShowGameOverScreen();
    }

    public void ForcedResetPosition()
    {
        transform.position = myPath.nodes[currentIndex - direction].position + new Vector3(0, 1, 0);
        transform.LookAt(myPath.nodes[currentIndex]);
        myBC.speed = 0;
    }

    public void RewardedEndRace()
    {
        if (!finished)
        {
            FinishRace();
        }
    }
}
