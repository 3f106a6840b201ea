// Stand-in for ArabicSupport's ArabicFixerTool: shapes Arabic letters into presentation forms and orders the line for right-to-left display.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    internal static class ArabicFixerTool
    {
        public static bool showTashkeel = false;
        public static bool useHinduNumbers = false;

        // Number of presentation forms (Arabic Presentation Forms-B, from U+FE80 in this order) of
        // each letter U+0621..U+063A and U+0641..U+064A: 1 isolated only, 2 isolated/final (does not
        // join the next letter), 4 isolated/final/initial/medial.
        private const string FORM_COUNTS = "122224242444442222444444444444444224";
        private const char LAM = '\u0644';
        private const char TATWEEL = '\u0640';

        private static readonly Dictionary<char, int> s_firstForm = BuildFirstForms();

        public static string FixLine(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return line;
            }

            StringBuilder source = new StringBuilder();
            bool hasArabic = false;
            foreach (char c in line)
            {
                if (IsTashkeel(c) && !showTashkeel)
                {
                    continue;
                }
                hasArabic |= IsArabic(c);
                source.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c);
            }
            if (!hasArabic)
            {
                return line;
            }

            List<string> units = Shape(source.ToString());
            units.Reverse();
            return Order(units);
        }

        /// <summary>
        /// Returns the shaped line in logical order, one entry per letter with its tashkeel marks.
        /// </summary>
        private static List<string> Shape(string text)
        {
            List<string> units = new List<string>();
            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];
                if (IsTashkeel(c) && units.Count > 0)
                {
                    units[units.Count - 1] += c;
                    continue;
                }

                int first;
                if (!s_firstForm.TryGetValue(c, out first))
                {
                    units.Add(c.ToString());
                    continue;
                }

                bool joinsPrevious = JoinsNext(Neighbour(text, i, -1)) && JoinsPrevious(c);
                int next = NeighbourIndex(text, i, 1);
                if (c == LAM && next >= 0 && LamAlef(text[next]) != 0)
                {
                    units.Add(((char)(LamAlef(text[next]) + (joinsPrevious ? 1 : 0))).ToString());
                    for (int m = i + 1; m < next; ++m)
                    {
                        units[units.Count - 1] += text[m];
                    }
                    i = next;
                    continue;
                }

                bool joinsNext = JoinsNext(c) && next >= 0 && JoinsPrevious(text[next]);
                int form = 0;
                if (joinsPrevious && joinsNext)
                {
                    form = 3;
                }
                else if (joinsPrevious)
                {
                    form = 1;
                }
                else if (joinsNext)
                {
                    form = 2;
                }
                units.Add(first == 0 ? c.ToString() : ((char)(first + form)).ToString());
            }
            return units;
        }

        /// <summary>
        /// Takes units in display (reversed) order: left-to-right runs (Latin words, numbers) are put
        /// back in reading order, and brackets outside them are mirrored.
        /// </summary>
        private static string Order(List<string> units)
        {
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < units.Count)
            {
                if (!IsLeftToRight(units[i][0]))
                {
                    result.Append(Mirror(units[i]));
                    ++i;
                    continue;
                }

                int end = i;
                for (int j = i + 1; j < units.Count; ++j)
                {
                    if (IsLeftToRight(units[j][0]))
                    {
                        end = j;
                    }
                    else if (IsArabic(units[j][0]))
                    {
                        break;
                    }
                }
                for (int j = end; j >= i; --j)
                {
                    result.Append(units[j]);
                }
                i = end + 1;
            }
            return result.ToString();
        }

        private static Dictionary<char, int> BuildFirstForms()
        {
            Dictionary<char, int> forms = new Dictionary<char, int>();
            int code = 0xFE80;
            char letter = '\u0621';
            foreach (char count in FORM_COUNTS)
            {
                forms[letter] = code;
                code += count - '0';
                letter = letter == '\u063A' ? '\u0641' : (char)(letter + 1);
            }
            forms[TATWEEL] = 0;
            return forms;
        }

        private static int FormCount(char c)
        {
            if (c == TATWEEL)
            {
                return 4;
            }
            int index = c <= '\u063A' ? c - '\u0621' : c - '\u0641' + 26;
            return FORM_COUNTS[index] - '0';
        }

        private static bool JoinsNext(char c)
        {
            return s_firstForm.ContainsKey(c) && FormCount(c) == 4;
        }

        private static bool JoinsPrevious(char c)
        {
            return s_firstForm.ContainsKey(c) && FormCount(c) > 1;
        }

        private static int LamAlef(char alef)
        {
            switch (alef)
            {
                case '\u0622': return 0xFEF5;
                case '\u0623': return 0xFEF7;
                case '\u0625': return 0xFEF9;
                case '\u0627': return 0xFEFB;
                default: return 0;
            }
        }

        private static int NeighbourIndex(string text, int index, int step)
        {
            for (int i = index + step; i >= 0 && i < text.Length; i += step)
            {
                if (!IsTashkeel(text[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private static char Neighbour(string text, int index, int step)
        {
            int i = NeighbourIndex(text, index, step);
            return i >= 0 ? text[i] : ' ';
        }

        private static bool IsTashkeel(char c)
        {
            return (c >= '\u064B' && c <= '\u0652') || c == '\u0670';
        }

        private static bool IsArabic(char c)
        {
            return (c >= '\u0600' && c <= '\u065F') || (c >= '\u066A' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
        }

        private static bool IsLeftToRight(char c)
        {
            return (char.IsLetterOrDigit(c) && !IsArabic(c)) || (c >= '\u0660' && c <= '\u0669');
        }

        private static string Mirror(string unit)
        {
            switch (unit)
            {
                case "(": return ")";
                case ")": return "(";
                case "[": return "]";
                case "]": return "[";
                case "{": return "}";
                case "}": return "{";
                case "<": return ">";
                case ">": return "<";
                default: return unit;
            }
        }
    }
}
