// Stand-in for NGUI's UIScrollBar: the bar showing and setting a scroll view's position.
public class UIScrollBar : UISlider
{
}
