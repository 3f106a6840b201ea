using Core.Utils;

/// <summary>
/// The colour palettes served by the backend, one colour per place on the rings and pole.
/// </summary>
public class PaletteManager : MonoSingleton<PaletteManager>
{
    public enum ColourLocation
    {
        BACKGROUND,
        POLE,
        SMASHABLE_TOP,
        SMASHABLE_SIDE,
        SOLID_TOP,
        SOLID_SIDE
    }

    protected override void Init()
    {
    }

    public void FetchPalettes()
    {
    }
}
