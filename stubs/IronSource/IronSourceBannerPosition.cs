// Stand-in for the IronSource SDK: where a banner sits.
public enum IronSourceBannerPosition
{
    TOP,
    BOTTOM
}
