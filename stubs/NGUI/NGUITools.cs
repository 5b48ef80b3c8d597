// Stands in for NGUI 2.x's NGUITools.SetActive and NGUIMath.CalculateRelativeWidgetBounds.
using UnityEngine;

public static class NGUITools
{
	// NGUI 2.x on Unity 4: activating also activates all children when none of them is active; deactivating touches only the object.
	public static void SetActive(GameObject go, bool state)
	{
		if (state)
			Activate(go.transform);
		else
			go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf)
				return;
		foreach (Transform child in t)
			Activate(child);
	}
}

public static class NGUIMath
{
	// Widgets have no measured size here: the bounds are the child's position in the root's space.
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		return new Bounds(root.InverseTransformPoint(child.position), Vector3.zero);
	}
}
