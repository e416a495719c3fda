// Stand-in for NGUI's UIDragScrollView: lets a drag on this object scroll its scroll view (no drags here).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
