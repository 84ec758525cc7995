/*
 * Finds a readable name for a member from its attributes, including inherited ones, and returns an
 * empty string when there is none or info is null.
 */
using System;
using System.Linq;
using System.Reflection;
using SPO.Validation;

namespace SPO
{
  public static class SimpleDisplayNameGetter
  {
    public static string GetDisplayName(MemberInfo info)
    {
      string result = string.Empty;
      if (info != null)
      {
        DisplayingNameAttribute attr = (DisplayingNameAttribute)Attribute.GetCustomAttributes(info, typeof(DisplayingNameAttribute), true).FirstOrDefault();
        // A DisplayingName wins even when its Name is empty. Only when it is absent is the first
        // DisplayNaming attribute with a non-empty DisplayAs used.
        if (attr != null)
          result = attr.Name;
        else
        {
          var attrs = Attribute.GetCustomAttributes(info, typeof(DisplayNamingAttribute), true);
          foreach (var a in attrs)
          {
            DisplayNamingAttribute da = (DisplayNamingAttribute)a;
            if (!String.IsNullOrEmpty(da.DisplayAs))
            {
              result = da.DisplayAs;
              break;
            }
          }
        }
      }

      return result;
    }
  }
}
