using UnityEngine;

/// <summary>
/// Fits the BoxCollider of its object to the printed text of the label on the same object (or
/// its parent), so that the touch area follows the text.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class BoxColliderUILabel : MonoBehaviour
{
	public void SetSize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null && transform.parent != null) label = transform.parent.GetComponent<UILabel>();
		BoxCollider box = GetComponent<BoxCollider>();
		if (label == null) return;
		if (box == null) box = gameObject.AddComponent<BoxCollider>();

		// Measured in this object's space, so the box fits wherever the label sits.
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, label.transform);
		box.center = new Vector3(b.center.x, b.center.y, box.center.z);
		box.size = new Vector3(b.size.x, b.size.y, box.size.z);
	}
}
