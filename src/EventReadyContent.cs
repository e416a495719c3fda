/*
 * A component whose Start, Update and click handler bodies are all empty.
 */
using UnityEngine;

public class EventReadyContent : MonoBehaviour {
    void Start()
    {
    }
    void Update()
    {
    }

    void OnClickReadyContent()
    {
    }
}
