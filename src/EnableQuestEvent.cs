/*
 * Repositions the BackgroundQuest singleton each time this object is enabled.
 */
using UnityEngine;

public class EnableQuestEvent : MonoBehaviour {
    void OnEnable() {
        Singleton<BackgroundQuest>.Instance.SetPosition();
    }
}
