/*
 * Scrolls an NGUI view toward a grid item by turning the item's position into a 0-1 drag amount.
 */
using UnityEngine;

public class UtilScroll
{
    static public void fun_SetDragAmount(UIScrollView sv, UIGrid grid, GameObject obj, int childCount)
    {
        if (sv.movement == UIScrollView.Movement.Vertical)
        {
            // Distance over the full grid length: 5 children, cellHeight 100 and y -200 give 200 /
            // 400 = 0.5; fewer than two children give 0.
            float dragAmt = childCount > 1 ? Mathf.Abs(obj.transform.localPosition.y) / ((childCount - 1) * grid.cellHeight) : 0f;

            if (sv.verticalScrollBar != null)
                sv.verticalScrollBar.value = dragAmt;
            else
                sv.SetDragAmount(0f, dragAmt, false);
        }
        else if (sv.movement == UIScrollView.Movement.Horizontal)
        {
            float dragAmt = childCount > 1 ? Mathf.Abs(obj.transform.localPosition.x) / ((childCount - 1) * grid.cellWidth) : 0f;

            if (sv.horizontalScrollBar != null)
                sv.horizontalScrollBar.value = dragAmt;
            else
                sv.SetDragAmount(dragAmt, 0f, false);
        }
        
    }
}
