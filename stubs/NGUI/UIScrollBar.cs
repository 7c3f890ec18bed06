// Stand-in for NGUI's UIScrollBar: a slider showing a scroll position (0 = start, 1 = end); not linked to a scroll view here.
public class UIScrollBar : UISlider
{
}
