// Stand-in for the IronSource SDK: a banner size.
public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}
