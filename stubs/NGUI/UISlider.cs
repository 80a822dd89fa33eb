// Stand-in for NGUI's UISlider: a progress bar the player can set (the host sets value as a drag would).
public class UISlider : UIProgressBar
{
}
