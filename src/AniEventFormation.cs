/*
 * Exposes a public OnFinish method whose body does nothing.
 */
using UnityEngine;

public class AniEventFormation : MonoBehaviour {

    public void OnFinish()
    {
    }
}
