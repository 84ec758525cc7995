/*
 * Splits text into lines that each fit a maximum rendered width, measured with WPF FormattedText
 * in the configured font. Trim adds words one at a time. When a line overflows, it emits the words
 * collected so far. If a single word is too wide by itself, it cuts a proportional prefix off that
 * word and measures the remainder again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;

namespace RALVOTRO.UI
{

    public class TextTrimmer
    {
        public FontFamily FontFamily { get; set; }

        public double FontSize { get; set; }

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
            if (GetSize(text) <= maxSize)
            {
                return new [] { text };
            }
            var rets = new List<string>();
            int count = 0;
            double size;
            // Runs of spaces are dropped, so the output lines rejoin the words with single spaces.
            var s1 = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s1.Length; i++)
            {
                sb.AppendWith(s1[i] ," ");
                count++;
                size = GetSize(sb.ToString());
                // Reaching exactly maxSize counts as overflow here, while the whole-text check
                // above accepts equality.
                if (size >= maxSize)
                {
                    sb.Remove(sb.Length - s1[i].Length, s1[i].Length);
                    count--;
                    if (count > 0)
                    {
                        rets.Add(sb.ToString().Trim());
                        sb.Clear();
                        count = 0;
                    }
                    else
                    {
                        // Here the line holds only this word. For a 20-character word measuring
                        // 200 wide with maxSize 100, floor(20*100/200) = 10 characters are taken.
                        // Max(1, …) keeps at least one character, so the loop always makes
                        // progress.
                        var n1 = Math.Max(1, Convert.ToInt32(Math.Floor(s1[i].Length * maxSize / size)));
                        rets.Add(s1[i].Substring(0, n1));
                        s1[i] = s1[i].Substring(n1);
                        i--;
                        count = 0;
                        continue;
                    }
                    // Steps back so the word that overflowed starts the next, freshly cleared
                    // line.
                    i--;
                }
            }
            if (count > 0)
            {
                rets.Add(sb.ToString().Trim());
                count = 0;
            }
            return rets.ToArray();
        }

        private FormattedText CreateFormattedText(string s)
        {
            return new FormattedText(s,
                System.Globalization.CultureInfo.CurrentUICulture,
                System.Windows.FlowDirection.LeftToRight,
                new Typeface(FontFamily, System.Windows.FontStyles.Normal, System.Windows.FontWeights.Normal, System.Windows.FontStretches.Normal),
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
