// Stands in for the Cartoon FX asset's CFX_DestroyDelay: removes its effect object Delay seconds after it starts.
using UnityEngine;

public class CFX_DestroyDelay : MonoBehaviour
{
	public float Delay = 1f;

	void Start()
	{
		Destroy(gameObject, Delay);
	}
}
