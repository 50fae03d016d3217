/*
 * Draws an editor-only preview of a path built from this object's child transforms. Each gizmo
 * pass rebuilds nodes from the children, renames them in order, joins consecutive nodes with lines
 * and marks every node after the first with a wire sphere coloured by its Node_Speed_Info.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_Path : MonoBehaviour
{
	public Color lineColor;

	public List<Transform> nodes = new List<Transform>();

	private void OnDrawGizmos()
	{
		Gizmos.color = lineColor;
		Transform[] componentsInChildren = base.GetComponentsInChildren<Transform>();
		nodes = new List<Transform>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i] != base.transform)
			{
				nodes.Add(componentsInChildren[i]);
				// The root comes first in GetComponentsInChildren, so the first child gets Node_0.
				componentsInChildren[i].name = "Node_" + (i - 1);
			}
		}
		for (int j = 1; j < nodes.Count; j++)
		{
			Vector3 position = nodes[j].position;
			Vector3 position2 = nodes[j - 1].position;
			Gizmos.DrawLine(position2, position);
			if (nodes[j].GetComponent<Node_Speed_Info>() == null)
			{
				Gizmos.color = lineColor;
				Gizmos.DrawWireSphere(position, 2f);
				continue;
			}
			if (nodes[j].GetComponent<Node_Speed_Info>().operation == Node_Speed_Info.typeOfSpeed.Decrease || nodes[j].GetComponent<Node_Speed_Info>().operation == Node_Speed_Info.typeOfSpeed.ReverseDec || nodes[j].GetComponent<Node_Speed_Info>().operation == Node_Speed_Info.typeOfSpeed.BothDec)
			{
				float breakTime = nodes[j].GetComponent<Node_Speed_Info>().breakTime;
				// A breakTime of 0 gives cyan (0,1,1), 1 gives red (1,0,0) and 0.5 gives grey.
				Gizmos.color = new Color(breakTime, Mathf.Abs(breakTime - 1f), Mathf.Abs(breakTime - 1f));
				Gizmos.DrawWireSphere(position, 2f);
				continue;
			}
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(position, 2f);
		}
	}
}
