/*
 * Looks up objects from an inspector-filled array by index, giving null past its end.
 */
using UnityEngine;

public class NonResourceContainerManager : MonoBehaviour
{
	
	public Object[] NonResourceContainer;
	
	public Object GetNonResource(int index)
	{
		if (this.NonResourceContainer.Length <= index)
		{
			return null;
		}
		return this.NonResourceContainer[index];
	}
}
