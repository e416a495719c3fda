/*
 * Unity component whose Start and Update callbacks are both empty.
 */
using UnityEngine;

public class DungeonController : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
