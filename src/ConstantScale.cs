using UnityEngine;

/// <summary>
/// This component keeps the object at a constant world scale by compensating for the scale of its parents.
/// </summary>
[ExecuteInEditMode]
public class ConstantScale : MonoBehaviour
{
	[SerializeField]
	private Vector3 constantScale = Vector3.one;
	
	[SerializeField]
	private bool rescaleOnUpdate = true;

	void Start () 
	{
		UpdateScale();
	}
	
	void Update () 
	{
		if (rescaleOnUpdate)
			UpdateScale();
	}

	private void UpdateScale () 
	{
		// lossyScale already includes this object's own local scale, so multiplying by localScale
		// and dividing by lossyScale cancels the parent chain. Example: parent 2, local 1,
		// constant 1 gives 1*1/2 = 0.5, and world scale becomes 1.
		Vector3 parentScale = transform.lossyScale;
		Vector3 newScale = constantScale;
		newScale.Scale(transform.localScale);
		// A parent axis scaled to zero gives infinity here.
		newScale.Scale(new Vector3(1 / parentScale.x, 1 / parentScale.y, 1 / parentScale.z));
		transform.localScale = newScale;
	}
}
