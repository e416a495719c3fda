using UnityEngine;

/// <summary>
/// Sits on a secret dungeon row and keeps the row's data, which EventSecret reads back when the
/// row is picked.
/// </summary>
public class SecretDungeonHandler : MonoBehaviour
{
	public SecretDunData data;
}
