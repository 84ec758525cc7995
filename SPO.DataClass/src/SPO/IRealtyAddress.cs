namespace SPO
{
    /// <summary>
    /// Интерфейс структуры адреса
    /// </summary>
    public interface IRealtyAddress
    {
        /// <summary>
        /// Содержание адреса
        /// </summary>
        SPO.DataClass.AddressSystemData Address { get; set; }

        /// <summary>
        /// Shows how the address is matched.
        /// </summary>
        SPO.DataClass.RealtyAddressMatchTypes MatchAddressSwitch { get; set; }

        /// <summary>
        /// Names the document part that holds the address.
        /// </summary>
        DataClass.DocPartNumber docPartNumber { get; }

    }
}
