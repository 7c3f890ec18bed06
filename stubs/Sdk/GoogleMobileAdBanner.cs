// Stand-in for the Google Mobile Ad plug-in's banner interface: whether the banner is on screen and its height in pixels.
public interface GoogleMobileAdBanner
{
    bool IsOnScreen { get; }
    int height { get; }
}
