// Stand-in for the namespace UnityEngine.UI: the game imports it but uses none of its types.
namespace UnityEngine.UI
{
    static class Unused { }
}
