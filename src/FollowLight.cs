/*
 * Shows the trail only while the target light's intensity exceeds 0.2.
 */
using UnityEngine;

public class FollowLight : MonoBehaviour
{
	public Light target;

	public TrailRenderer tr;

	private void Update()
	{
		if (target.intensity <= 0.2f)
		{
			tr.enabled = false;
		}
		else
		{
			tr.enabled = true;
		}
	}
}
