/*
 * Attaches an unsigned product index to a GameObject as a serialized public field.
 */
using UnityEngine;

public class ProductIndexData : MonoBehaviour {

	public uint _ProductIndex;
}
