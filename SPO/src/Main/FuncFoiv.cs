/*
 * Lets callers pick a Foiv from FoivCollection, either interactively through a modal dialog or by
 * ID or exact name. Each variant returns null when nothing is chosen or found.
 */
using System.Linq;

namespace SPO.Main
{
    public class FuncFoiv
    {
        public static Foiv SelectFoiv()
        {
            if (FoivCollection.Instance.Items != null)
            {

                Windows.WindowFoiv dlg = new Windows.WindowFoiv(FoivCollection.Instance.Items.ToList());
                // Only an explicit true dialog result returns the choice. A false or null result
                // from closing the window gives null.
                var result = dlg.ShowDialog();
                if ((result.HasValue) && (result.Value))
                {
                    return dlg.SelectFoiv;
                }
            }
            return null;
        }//SelectFoiv

        public static Foiv SelectFoiv(int id)
        {
            if (FoivCollection.Instance.Items != null)
            {
                var foiv = FoivCollection.Instance.Items.Where(f => f.ID == id).FirstOrDefault();
                if (foiv != null)
                    return foiv;
            }
            return null;
        }//SelectFoiv

        public static Foiv SelectFoiv(string name)
        {
            // A null or empty name returns null before the collection is touched. Otherwise the
            // match is exact and case-sensitive.
            if (!string.IsNullOrEmpty(name) && FoivCollection.Instance.Items != null )
            {
                var foiv = FoivCollection.Instance.Items.Where(f => f.Name == name).FirstOrDefault();
                if (foiv != null)
                    return foiv;
            }
            return null;
        }//SelectFoiv
    }
}
