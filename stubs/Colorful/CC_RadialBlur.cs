// Stands in for the Colorful image effect asset's CC_RadialBlur: holds the blur amount; there is no image to blur here.
using UnityEngine;

public class CC_RadialBlur : MonoBehaviour
{
	public float amount;
}
