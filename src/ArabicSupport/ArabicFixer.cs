using System;

namespace ArabicSupport
{
    public class ArabicFixer
    {
        public static string Fix(string str)
        {
            // Default: tashkeel hidden, Hindu numbers on.
            return Fix(str, false, true);
        }

        public static string Fix(string str, bool rtl)
        {
            // With rtl the whole string is shaped as one Arabic run.
            if (rtl)
                return Fix(str);

            // Words are split on single spaces. A word whose middle character is lowercase after
            // ToLower has letter case, so it is treated as non-Arabic. Arabic letters have no
            // case; an empty word (from a leading, trailing or double space) stays in the Arabic
            // run. For "مرحبا Hello", the Arabic run is shaped first, then "Hello " is appended
            // unchanged.
            string[] lines = str.Split(new char[] { ' ' });
            string fixedString = string.Empty;

            string arabicLine = string.Empty;

            foreach (var line in lines)
            {
                if (line.Length > 0 && char.IsLower(line.ToLower()[line.Length / 2]))
                {
                    fixedString += Fix(arabicLine) + line + " ";
                    arabicLine = string.Empty;
                }
                else
                    arabicLine += line + " ";
            }

            if (arabicLine != string.Empty)
                fixedString += Fix(arabicLine);

            return fixedString;
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            // These are static fields, so the options stay in effect for later calls from any
            // caller.
            ArabicFixerTool.showTashkeel = showTashkeel;
            ArabicFixerTool.useHinduNumbers = useHinduNumbers;
            // "\n" is normalised to Environment.NewLine so the split below finds every line.
            if (str.Contains("\n"))
                str = str.Replace("\n", System.Environment.NewLine);

            if (str.Contains(System.Environment.NewLine))
            {
                string[] lines = str.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);

                if (lines.Length == 0)
                    return ArabicFixerTool.FixLine(str);
                else if (lines.Length == 1)
                    return ArabicFixerTool.FixLine(str);
                else
                {
                    // Each line is shaped on its own, then rejoined. For "a\nb" the result is
                    // FixLine("a") + NewLine + FixLine("b").
                    string FixedText = ArabicFixerTool.FixLine(lines[0]);
                    int LinesIndex = 1;
                    if (lines.Length > 1)
                    {
                        for (; LinesIndex < lines.Length; LinesIndex++)
                        {
                            FixedText += System.Environment.NewLine + ArabicFixerTool.FixLine(lines[LinesIndex]);
                        }
                    }
                    return FixedText;
                }
            }
            else
            {
                return ArabicFixerTool.FixLine(str);
            }
        }
    }
}
