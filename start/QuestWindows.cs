using UnityEngine;

public static partial class Scenes
{
    static void QuestWindows(GameObject anchor)
    {
    }
}
