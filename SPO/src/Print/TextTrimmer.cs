/*
 * Breaks text into lines that each fit a given width, measuring candidates with WPF FormattedText
 * in the chosen font. Trim adds words greedily, measures the line after each one, and splits any
 * single word that alone is too wide.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace SPO.Print
{
    public class TextTrimmer
    {
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }

        /// <summary>
        /// Leaves FontFamily and FontSize unset, so assign them through the properties before
        /// calling Trim.
        /// </summary>
        public TextTrimmer()
        {
        }
        public TextTrimmer(string font, double fontSize)
        {
            FontFamily = new FontFamily(font);
            FontSize = fontSize;
        }


        public string[] Trim(string text, double maxSize)
        {
            List<string> list = new List<string>();
            // Text that already fits is returned whole, without splitting.
            if (GetSize(text) <= maxSize)
            {
                return new string[] { text };
            }

            int i = 0;
            double t;
            string[] p = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder tmp = new StringBuilder();
            for (int n = 0; n < p.Length; n++)
            {
                tmp.AppendWith(p[n], " ");
                i++;
                // When the line grows too wide, the last word is taken back off; i counts the
                // words currently on the line.
                if ((t = GetSize(tmp.ToString())) >= maxSize)
                {
                    tmp.Remove(tmp.Length - p[n].Length, p[n].Length);
                    i--;
                    if (i > 0)
                    {
                        list.Add(tmp.ToString().Trim());
                        tmp.Clear(); i = 0;
                    }
                    else
                    {
                        // A lone word wider than the limit is cut in proportion: a 20-character
                        // word measuring 200 against maxSize 150 keeps floor(20*150/200) = 15
                        // characters, and the other 5 are processed again through n--; at least
                        // one character is always taken.
                        int tmpp = Math.Max(1, Convert.ToInt32(Math.Floor((p[n].Length * maxSize / t))));
                        list.Add(p[n].Substring(0, tmpp));
                        p[n] = p[n].Substring(tmpp);
                        if (p[n].Length > 0) n--;
                        i = 0;
                        continue;
                    }
                    // Steps back so the word is measured again on the new line.
                    n--;
                }
            }
            // Flushes the last, unfinished line.
            if (i > 0)
            {
                list.Add(tmp.ToString().Trim());
                i = 0;
            }
            return list.ToArray();
        }

        private FormattedText CreateFormattedText(string s)
        {
            // Scales FontSize by 4/3, converting points to WPF device-independent pixels (1/96
            // inch), so 12 pt becomes 16.
            return
                new FormattedText(
                    s,
                    CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    new Typeface(
                        FontFamily,
                        FontStyles.Normal,
                        FontWeights.Normal,
                        FontStretches.Normal),

                    FontSize * 4.0 / 3.0,
                    System.Windows.Media.Brushes.Black);
        }

        private double GetSize(string s)
        {
            return CreateFormattedText(s.Trim()).Width;
        }

        public bool IsOk { get; set; }
        public string str_main { get; set; }
        public string str_next { get; set; }
    }
}
