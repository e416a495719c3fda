// The engine's animation events, as the scene's clips would send them: when its object comes on,
// the clip plays for its length and the named events go to the object's scripts at its start and end.
using System.Collections;
using UnityEngine;

public class ClipEvents : MonoBehaviour
{
    public string onStart;
    public string onEnd;
    public float length = 1f;

    IEnumerator OnEnable()
    {
        if (onStart != null) SendMessage(onStart);
        yield return new WaitForSeconds(length);
        if (onEnd != null) SendMessage(onEnd);
    }
}
