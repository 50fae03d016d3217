/*
 * Keeps one bike from allBikes active and points the BikeCamera at it, starting with the first on
 * Start; NextBike steps through the list and wraps to index 0 after the last.
 */
using UnityEngine;

[RequireComponent(typeof(BikeCamera))]
public class Change_Bikes : MonoBehaviour
{
	public GameObject[] allBikes;

	private BikeCamera thisBC;

	private int index;

	private void Start()
	{
		thisBC = GetComponent<BikeCamera>();
		ChangeBike(0);
	}

	public void ChangeBike(int i)
	{
		if (i >= 0 && i < allBikes.Length)
		{
			GameObject[] array = allBikes;
			foreach (GameObject gameObject in array)
			{
				gameObject.SetActive(false);
			}
			allBikes[i].SetActive(true);
			// Stored so NextBike continues from here.
			index = i;
			thisBC.target = allBikes[i].transform;
			thisBC.BikerMan = allBikes[i].GetComponent<BikeControl>().bikeSetting.bikerMan;
			Debug.Log("Switched bike to " + allBikes[i].name);
		}
		else
		{
			Debug.LogError("Invalid value passed in bike switching.");
		}
	}

	public void NextBike()
	{
		index++;
		if (index == allBikes.Length)
		{
			index = 0;
		}
		ChangeBike(index);
	}
}
