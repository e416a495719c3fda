/*
 * Spins its object around the Y axis at speed degrees per second, scaled by frame time.
 */
using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1, 100)]
		public float speed = 5;

		void Update()
		{
			transform.Rotate(0, speed * Time.deltaTime, 0);
		}
	}
}
