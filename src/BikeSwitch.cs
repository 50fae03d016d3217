/*
 * Hands player control to one bike in Bikes and points the camera at it.
 */
using UnityEngine;

public class BikeSwitch : MonoBehaviour
{
    public Transform[] Bikes;
    public Transform MyCamera;
    /// <summary>
    /// current is a position in Bikes. That bike gets activeControl and the camera's target, view
    /// and biker settings, and the camera's Switch goes to 0. Every other bike loses activeControl,
    /// so an out-of-range value leaves none active.
    /// </summary>
    public void CurrentBikeActive(int current)
    {
        int index = 0;
        foreach (var items in Bikes)
        {
            if (current == index)
            {
                MyCamera.GetComponent<BikeCamera>().target = items;
                MyCamera.GetComponent<BikeCamera>().Switch = 0;
                MyCamera.GetComponent<BikeCamera>().cameraSwitchView = items.GetComponent<BikeControl>().bikeSetting.cameraSwitchView;
                MyCamera.GetComponent<BikeCamera>().BikerMan = items.GetComponent<BikeControl>().bikeSetting.bikerMan;
                items.GetComponent<BikeControl>().activeControl = true;
            }
            else
            {
                items.GetComponent<BikeControl>().activeControl = false;
            }
            index++;
        }
    }
}
