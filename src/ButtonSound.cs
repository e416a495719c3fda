/*
 * Plays the click sound on each click while this component is enabled.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    private void OnClick ()
    {
        if (this.enabled)
        {
            Singleton<SoundManager>.Instance.PlayClick();
        }
    }
}
