/*
 * Concrete Oiv record type with no members of its own; FoivCollection builds these.
 */
namespace SPO.Main
{
    public class Foiv : Oiv
    {
       
    }
}
