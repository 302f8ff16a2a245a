// Stands in for HighlightingSystem (HighlightableObject, HighlightingController): nothing is drawn;
// the object keeps the highlight colour it is given.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
	public Color constantColor;
	public bool constantly;

	public void ConstantOnImmediate(Color color)
	{
		constantColor = color;
		constantly = true;
	}
}

public class HighlightingController : MonoBehaviour
{
	protected HighlightableObject ho;

	protected virtual void Awake()
	{
		ho = gameObject.GetComponent<HighlightableObject>();
		if (ho == null)
			ho = gameObject.AddComponent<HighlightableObject>();
	}

	protected virtual void Update()
	{
		AfterUpdate();
	}

	protected virtual void AfterUpdate()
	{
	}
}
