/*
 * Holds a public list of Model objects, created empty, in a class with no methods or constructor
 * logic, so callers add, read and replace the items directly.
 */
using RALVOTRO.Action;
using RALVOTRO.Action.Interface;
using RALVOTRO.Action.Loginfo;
using RALVOTRO.ControlLibrary;
using RALVOTRO.ControlLibrary.Button;
using RALVOTRO.DataClass;
using RALVOTRO.Utilty;
using RALVOTRO.Utilty.Configure;
using RALVOTRO.Utilty.Control;
using RALVOTRO.Utilty.Log;
using RALVOTRO.Utilty.Network;
using RALVOTRO.Utilty.PageSwitch;
using RALVOTRO.Utilty.TimeOperate;
using RALVOTRO.ValidationCustom;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;


namespace RALVOTRO.UI
{
    public class PrintPage
    {
        /// <summary>
        /// Starts empty rather than null, so callers can add items or loop over it straight away.
        /// Because it is a writable public field, any caller may also replace it, including with
        /// null.
        /// </summary>
        public List<Model> items = new List<Model>();
    }

}
