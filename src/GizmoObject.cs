using UnityEngine;


public class GizmoObject : MonoBehaviour
{

    public Color GColor = Color.white;
    public float GSize = 1f;

    void OnDrawGizmos()
    {
        Gizmos.color = GColor;
        Vector3 direction = transform.TransformDirection(Vector3.forward) / 2;
        Gizmos.DrawRay(transform.position, direction);
        Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one * GSize);
        // Set after DrawRay so only the cube is rotated and scaled, a GSize of 2 drawing a 2-unit
        // cube.
        Gizmos.matrix = rotationMatrix;
        Gizmos.DrawCube(Vector3.zero, Vector3.one);
    }
}
