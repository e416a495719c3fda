using UnityEngine;

/// <summary>
/// Field of view scale for the screen's shape; camera views are multiplied by it. 1 on the
/// screen the views were made for.
/// </summary>
public class SetCameraView : MonoBehaviour
{
	public static float m_fieldOfView = 1.0f;
}
