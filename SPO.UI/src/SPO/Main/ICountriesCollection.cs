/*
 * A sequence of country strings that also exposes one default country.
 */
using System.Collections.Generic;

namespace SPO.Main
{
    public interface ICountriesCollection : IEnumerable<string>
    {
        string DefaultCountry { get; }
    }
}
