using UnityEngine;

/// <summary>
/// Intro camera: while enabled it eases toward the current point of allPoints, from the first.
/// </summary>
public class Starting_Effect : MonoBehaviour
{
    public Transform[] allPoints = new Transform[3];
    public float moveSpeed = 2f;

    private int currentPoint;

    void OnEnable()
    {
        currentPoint = 0;
    }

    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, allPoints[currentPoint].position, moveSpeed * Time.deltaTime);
        transform.rotation = Quaternion.Slerp(transform.rotation, allPoints[currentPoint].rotation, moveSpeed * Time.deltaTime);
    }

    public void NextPos()
    {
        currentPoint++;
    }
}
