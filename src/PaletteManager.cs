using System.Collections.Generic;
using Core.Utils;
using Evrario;
using EvrarioRequests;
using HoopSmashRequest;
using HoopSmashServerObject;
using UnityEngine;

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

    // A week: the cached palettes answer first, so the game can start without the backend.
    private const int PALETTES_CACHE_TIME = 7 * 24 * 60 * 60 * 1000;

    private List<Palette> m_palettes = new List<Palette>();

    public void FetchPalettes()
    {
        BaseOptions options = new BaseOptions();
        options.cacheTimeOut = PALETTES_CACHE_TIME;
        PaletteRequest.GetPalettes(options, null, null, null, HandlePalettesReceived, HandlePalettesReceived);
    }

    /// <summary>
    /// The palettes are kept in the order that the PaletteOrder helper gives.
    /// </summary>
    private void HandlePalettesReceived(ResponseObjectHandler objHandler)
    {
        PaletteOrder order = objHandler.GetHelperObject<PaletteOrder>();
        m_palettes.Clear();
        foreach (string paletteID in order.orderedPaletteIDs)
        {
            Palette palette = objHandler.GetHit<Palette>(paletteID);
            if (palette != null)
            {
                m_palettes.Add(palette);
            }
        }

        ApplyPalettes();
    }

    /// <summary>
    /// The server palettes replace the scene's colour lists; a palette colours tops and sides alike.
    /// </summary>
    private void ApplyPalettes()
    {
        if (m_palettes.Count == 0)
        {
            return;
        }

        List<ColorList> colorLists = new List<ColorList>();
        foreach (Palette palette in m_palettes)
        {
            ColorList colorList = new ColorList();
            colorList.BGColor = ParseColour(palette.background);
            colorList.cylnder = ParseColour(palette.pole);
            colorList.smashableTop = colorList.smashableSide = ParseColour(palette.smashable);
            colorList.solidTop = colorList.solidSide = ParseColour(palette.solid);
            colorLists.Add(colorList);
        }
        ColorManager.Instance.colorLists = colorLists;
    }

    private static Color ParseColour(string htmlColour)
    {
        Color colour;
        ColorUtility.TryParseHtmlString(htmlColour, out colour);
        return colour;
    }
}
