/*
 * Each frame turns this object to face its local offset from target plus the position field.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour
{
    public Transform target;
    public Vector3 position;
    void Update()
    {
        Vector3 position = (transform.localPosition - target.localPosition);
        Quaternion rotation = Quaternion.LookRotation(position + this.position);
        transform.localRotation = rotation;
    }
}
