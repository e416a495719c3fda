// The parts of the shop's draws that the village scene holds besides the result windows: the
// place the pet draw's result model stands.
using UnityEngine;

public static partial class Scenes
{
    static void GachaWindows(UIManager ui, GameObject anchor)
    {
        ui.Obj_Gacha_ResultModel = Child(anchor, "Gacha_ResultModel");
    }
}
