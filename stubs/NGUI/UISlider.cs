// Stand-in for NGUI's UISlider: a progress bar the user can drag (the player's `slide` command sets value).
public class UISlider : UIProgressBar
{
}
