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
                // Top centers the window vertically in the work area by its rendered height, as
                // Height is unset on windows sized to their content. A window taller than the area
                // is pinned to 0.
                if (w.ActualHeight > h)
                {
                    w.Top = 0;
                }
                else
                {
                    w.Top = h / 2 - w.ActualHeight / 2;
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
