/*
 * Component that holds a day dungeon data object and a grade on a scene object.
 */
using UnityEngine;

public class DayDungeonDataKeepPlace : MonoBehaviour {
	public DayDungeonData data = new DayDungeonData();
	public int grade;
}
