/*
 * A private method deactivates this game object; the class holds no state.
 */
using UnityEngine;

public class Rolling : MonoBehaviour {

    private void SendDungeonGlobal()
    {
        gameObject.SetActive(false);
    }
}
