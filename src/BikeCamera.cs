/*
 * Places the camera in LateUpdate, after every Update has moved the bikes, using target and
 * Switch. Switch 0 follows from behind, and other values copy one of the camera's own view
 * transforms. FindBiker needs target set first and reads the rider transform from its BikeControl.
 * Until it runs, the follow view aims at the target itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Race camera: Switch 0 follows behind the target, looking at its rider; Switch n takes the
/// bike's camera view n - 1.
/// </summary>
public class BikeCamera : MonoBehaviour
{
    public Transform target;
    public int Switch;
    public List<Transform> cameraSwitchView;
    public Transform BikerMan;
    public bool doSmoothFollow;

    public float distance = 6f;
    public float height = 2.5f;
    public float smoothSpeed = 3f;

    public void FindBiker()
    {
        BikerMan = target.GetComponent<BikeControl>().bikeSetting.bikerMan;
    }

    void LateUpdate()
    {
        if (target == null)
            return;

        Vector3 pos;
        Quaternion rot;
        if (Switch == 0)
        {
            // With the defaults, the camera sits 6 units behind the target along its facing and
            // 2.5 units above it.
            pos = target.position - target.forward * distance + Vector3.up * height;
            Transform lookAt = BikerMan != null ? BikerMan : target;
            rot = Quaternion.LookRotation(lookAt.position - pos);
        }
        else
        {
            // Switch n reads entry n - 1 of this component's own list, which must hold at least
            // Switch entries or the access throws.
            pos = cameraSwitchView[Switch - 1].position;
            rot = cameraSwitchView[Switch - 1].rotation;
        }

        if (doSmoothFollow)
        {
            // The blend factor is smoothSpeed × deltaTime, so at 50 frames per second the camera
            // closes 3 × 0.02 = 6% of the remaining gap each frame.
            transform.position = Vector3.Lerp(transform.position, pos, smoothSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, smoothSpeed * Time.deltaTime);
        }
        else
        {
            transform.position = pos;
            transform.rotation = rot;
        }
    }
}
