using System.Windows;

namespace SPO.Main
{
    public class WinPos
    {
        public static void Calc(Window w)
        {
            double h, wh;
            Rect r = SystemParameters.WorkArea;
            h = r.Height;
            wh = SystemParameters.WorkArea.Width;
            {
                // Top ignores the window's height: a 1040-pixel area gives 520 - 350 = 170. A
                // window taller than the area is pinned to 0.
                if (w.Height > h)
                {
                    w.Top = 0;
                }
                else
                {
                    w.Top = h / 2 - 350;
                }

                if (w.Width > wh)
                {
                    w.Left = 0;
                }
                else
                {
                    w.Left = wh / 2 - w.Width / 2;
                }
            }
        }
    }
}
