/*
 * Stores a SHA-1 hash for each section of a Model and carries the hashes in XML as uppercase hex
 * text. Each section has a byte-array property kept out of XML and a string property that converts
 * through ByteHashToString and StringHashToByte. A section's hash is computed from the text its
 * Save returns, encoded as UTF-8. CalcModelHash refreshes an existing instance, while
 * GetCalcHashSection builds a new one; both skip null sections. The hex lookup tables are filled
 * per instance by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace SPO.DataClass
{
  [Serializable]
  public class HashSectionData:BaseData
  {

    [XmlIgnore]
    public byte[] SelfTitleDataHash { get; set; }
    /// <summary>
    /// Reading a null hash gives an empty string, and writing an empty string gives an empty array.
    /// So a null hash comes back from a round trip as a zero-length array; the other sections
    /// behave the same.
    /// </summary>
    [XmlElement(ElementName = "STDH")]
    public string SelfTitleDataHashString
    {
      get
      {
        return ByteHashToString(SelfTitleDataHash);
      }
      set
      {
        SelfTitleDataHash = StringHashToByte(value);
      }
    }

    [XmlIgnore]
    public byte[] FamilyMemberDataHash { get; set; }
    [XmlElement(ElementName = "FMDH")]
    public string FamilyMemberDataString
    {
      get
      {
        return ByteHashToString(FamilyMemberDataHash);
      }
      set
      {
        FamilyMemberDataHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] IncomeDataHash { get; set; }
    [XmlElement(ElementName = "IDH")]
    public string IncomeDataString
    {
      get
      {
        return ByteHashToString(IncomeDataHash);
      }
      set
      {
        IncomeDataHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] ExpencesDataHash { get; set; }
    [XmlElement(ElementName = "EDH")]
    public string ExpencesDataString
    {
      get
      {
        return ByteHashToString(ExpencesDataHash);
      }
      set
      {
        ExpencesDataHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] RealEstateHash { get; set; }
    [XmlElement(ElementName = "REH")]
    public string RealEstateString
    {
      get
      {
        return ByteHashToString(RealEstateHash);
      }
      set
      {
        RealEstateHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] VehiclesDataHash { get; set; }
    [XmlElement(ElementName = "VDH")]
    public string VehiclesDataString
    {
      get
      {
        return ByteHashToString(VehiclesDataHash);
      }
      set
      {
        VehiclesDataHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] BankAccountsDataHash { get; set; }
    [XmlElement(ElementName = "BADH")]
    public string BankAccountsDataString
    {
      get
      {
        return ByteHashToString(BankAccountsDataHash);
      }
      set
      {
        BankAccountsDataHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] SecuritiesDataHash { get; set; }
    [XmlElement(ElementName = "SDH")]
    public string SecuritiesDataString
    {
      get
      {
        return ByteHashToString(SecuritiesDataHash);
      }
      set
      {
        SecuritiesDataHash = StringHashToByte(value);
      }
    }

    [XmlIgnore]
    public byte[] OtherSecuritiesDataHash { get; set; }
    [XmlElement(ElementName = "OSDH")]
    public string OtherSecuritiesDataString
    {
      get
      {
        return ByteHashToString(OtherSecuritiesDataHash);
      }
      set
      {
        OtherSecuritiesDataHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] ObligationsRealEstatesDataHash { get; set; }
    [XmlElement(ElementName = "OREH")]
    public string ObligationsRealEstatesDataString
    {
      get
      {
        return ByteHashToString(ObligationsRealEstatesDataHash);
      }
      set
      {
        ObligationsRealEstatesDataHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] ObligationsFinanceHash { get; set; }
    [XmlElement(ElementName = "OFDH")]
    public string ObligationsFinanceString
    {
      get
      {
        return ByteHashToString(ObligationsFinanceHash);
      }
      set
      {
        ObligationsFinanceHash = StringHashToByte(value);
      }
    }


    [XmlIgnore]
    public byte[] FailDataHash { get; set; }
    [XmlElement(ElementName = "FDH")]
    public string FailDataString
    {
      get
      {
        return ByteHashToString(FailDataHash);
      }
      set
      {
        FailDataHash = StringHashToByte(value);
      }
    }

    /// <summary>
    /// Appends two uppercase hex digits per byte, e.g. {0x0A, 0xFF} gives "0AFF"; null gives an
    /// empty string.
    /// </summary>
    private string ByteHashToString(byte[] hashcodebyte)
    {
        StringBuilder hashcode = new StringBuilder();
        if (hashcodebyte != null)
            foreach (byte carByteItem in hashcodebyte)
                hashcode.Append(byteindex[carByteItem]);
        return hashcode.ToString();
    }

    /// <summary>
    /// Reads the text two characters at a time through hexindex, so it accepts only uppercase pairs
    /// as ByteHashToString writes them. "0AFF" gives {10, 255}. A lowercase pair is not a key, so
    /// the dictionary throws KeyNotFoundException, and an odd length makes Substring throw.
    /// </summary>
    private byte[] StringHashToByte(string hashstring)
    {
        List<byte> hashcodelist = new List<byte>();
        if (!String.IsNullOrEmpty(hashstring))
            for (int i = 0; i < hashstring.Length; i += 2)
                hashcodelist.Add(hexindex[hashstring.Substring(i, 2)]);
        return hashcodelist.ToArray();
    }

    /// <summary>
    /// Updates this instance in place. A null section leaves its earlier hash untouched rather than
    /// clearing it.
    /// </summary>
    public void CalcModelHash(Model model)
    {
        if (model.SelfTitleData != null)
            SelfTitleDataHash = CalcHach(model.SelfTitleData);
        if (model.FamilyMemberData != null)
            FamilyMemberDataHash = CalcHach(model.FamilyMemberData);
        if (model.IncomeData != null)
            IncomeDataHash = CalcHach(model.IncomeData);
        if (model.ExpencesData != null)
            ExpencesDataHash = CalcHach(model.ExpencesData);
        if (model.RealEstate != null)
            RealEstateHash = CalcHach(model.RealEstate);
        if (model.VehiclesData != null)
            VehiclesDataHash = CalcHach(model.VehiclesData);
        if (model.BankAccountsData != null)
            BankAccountsDataHash = CalcHach(model.BankAccountsData);
        if (model.SecuritiesData != null)
            SecuritiesDataHash = CalcHach(model.SecuritiesData);
        if (model.OtherSecuritiesData != null)
            OtherSecuritiesDataHash = CalcHach(model.OtherSecuritiesData);
        if (model.ObligationsRealEstatesData != null)
            ObligationsRealEstatesDataHash = CalcHach(model.ObligationsRealEstatesData);
        if (model.ObligationsFinance != null)
            ObligationsFinanceHash = CalcHach(model.ObligationsFinance);
        if (model.FailData != null)
            FailDataHash = CalcHach(model.FailData);
    }

    /// <summary>
    /// Same section checks as CalcModelHash but on a new instance, so a null section leaves its
    /// hash null.
    /// </summary>
    public static HashSectionData GetCalcHashSection(Model model)
    {
        HashSectionData hashsection = new HashSectionData();
        if (model.SelfTitleData != null)
            hashsection.SelfTitleDataHash = CalcHach(model.SelfTitleData);
        if (model.FamilyMemberData != null)
            hashsection.FamilyMemberDataHash = CalcHach(model.FamilyMemberData);
        if (model.IncomeData != null)
            hashsection.IncomeDataHash = CalcHach(model.IncomeData);
        if (model.ExpencesData != null)
            hashsection.ExpencesDataHash = CalcHach(model.ExpencesData);
        if (model.RealEstate != null)
            hashsection.RealEstateHash = CalcHach(model.RealEstate);
        if (model.VehiclesData != null)
            hashsection.VehiclesDataHash = CalcHach(model.VehiclesData);
        if (model.BankAccountsData != null)
            hashsection.BankAccountsDataHash = CalcHach(model.BankAccountsData);
        if (model.SecuritiesData != null)
            hashsection.SecuritiesDataHash = CalcHach(model.SecuritiesData);
        if (model.OtherSecuritiesData != null)
            hashsection.OtherSecuritiesDataHash = CalcHach(model.OtherSecuritiesData);
        if (model.ObligationsRealEstatesData != null)
            hashsection.ObligationsRealEstatesDataHash = CalcHach(model.ObligationsRealEstatesData);
        if (model.ObligationsFinance != null)
            hashsection.ObligationsFinanceHash = CalcHach(model.ObligationsFinance);
        if (model.FailData != null)
            hashsection.FailDataHash = CalcHach(model.FailData);
        return hashsection;
    }

    /// <summary>
    /// Hashes the section's Save text, so two sections with identical saved text always hash alike.
    /// </summary>
    public static byte[] CalcHach(BaseData data)
    {
      return GetHashSHA1(data.Save());
    }

      /// <summary>
      /// Рассчет HASH - суммы SHA1
      /// </summary>
      /// <param name="input">Входная строка</param>
      /// <returns>HASH - сумма SHA1</returns>
    public static byte[] GetHashSHA1(string input)
    {
        // A new provider is created on each call. SHA-1 gives 20 bytes, which become 40 hex
        // characters when stored.
        System.Security.Cryptography.SHA1 cryptographyalhoritm = new System.Security.Cryptography.SHA1CryptoServiceProvider();
        return cryptographyalhoritm.ComputeHash(Encoding.UTF8.GetBytes(input));
    }
    /// <summary>
    /// Справочник 16-ричных чисел
    /// </summary>
    Dictionary<string, byte> hexindex;
    /// <summary>
    /// Справочник байтов
    /// </summary>
    Dictionary<byte, string> byteindex;
    /// <summary>
    /// Fills both tables with all 256 values, from "00" to "FF". XmlSerializer calls this
    /// parameterless constructor before setting the string properties, so the tables already exist
    /// when those setters use them.
    /// </summary>
    public HashSectionData()
    {
        hexindex = new Dictionary<string, byte>();
        byteindex = new Dictionary<byte, string>();
        for (int i = 0; i <= 255; i++)
        {
            hexindex.Add(i.ToString("X2"), (byte)i);
            byteindex.Add((byte)i, i.ToString("X2"));
        }
    }
  }
}
