// Stand-in for the Unity engine (UnityEngine.ColorUtility): "#RRGGBB" and "#RRGGBBAA" colours.
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.black;
            uint value;
            // Unity also accepts #RGB, #RGBA and names like red; this stub refuses them.
            if (htmlString == null || !htmlString.StartsWith("#") || (htmlString.Length != 7 && htmlString.Length != 9)
                || !uint.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            if (htmlString.Length == 7)
            {
                value = (value << 8) | 0xFF;
            }
            color = new Color((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }
    }
}
