/*
 * Contract for a single yes-or-no check of whether something is filled correctly.
 */
using System.Windows.Controls;

namespace SPO.Main
{
    interface IChecks
    {
        bool IsGoodFill();
    }
}
