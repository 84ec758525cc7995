/*
 * A four-part version number (Number.Intermediate.Build.Revision), serialized as XML attributes.
 * It orders versions by comparing the parts left to right. Equality and the relational operators
 * are built on Equals and CompareTo, and the relational operators return false when either side is
 * null.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
	#region VersionNumber

	[Serializable()]
	public class VersionNumber : BaseData, IComparable
	{
		/// <summary>
		/// The parameterless constructor, which XmlSerializer also uses, starts at 1.0.0.6.
		/// </summary>
		public VersionNumber()
		{
			Number = 1;
			Intermediate = 0;
			Build = 0;
			Revision = 6;
		}

		public VersionNumber(int numberVersion, int intermediateVersion, int buildVersion, int revisionVersion)
		{
			Number = numberVersion;
			Intermediate = intermediateVersion;
			Build = buildVersion;
			Revision = revisionVersion;
		}

		/// <summary>
		/// Номер версии
		/// </summary>
		[XmlAttribute(AttributeName="N")]
		public int Number { get; set; }
		/// <summary>
		/// Промежуточный номер версии
		/// </summary>
		[XmlAttribute(AttributeName = "I")]
		public int Intermediate { get; set; }
		/// <summary>
		/// Номер сборки
		/// </summary>
		[XmlAttribute(AttributeName = "B")]
		public int Build { get; set; }
		/// <summary>
		/// Номер редакции
		/// </summary>
		[XmlAttribute(AttributeName = "R")]
		public int Revision { get; set; }

		#region Члены IComparable

		public int CompareTo(object obj)
		{
			if (obj is VersionNumber)
			{
				VersionNumber v = obj as VersionNumber;
				int result = Number.CompareTo(v.Number);
				if (result == 0)
				{
					result = Intermediate.CompareTo(v.Intermediate);
					if (result == 0)
					{
						result = Build.CompareTo(v.Build);
						if (result == 0)
						{
							result = Revision.CompareTo(v.Revision);
						}
					}
				}
				return result;
			}

			throw new ArgumentException("Этот объект не является типом VersionNumber.");
		}

		#endregion

		public override bool Equals(object obj)
		{
			if (obj == null) return false;

			VersionNumber vn = obj as VersionNumber;
			if (vn == null) return false;

			return (vn.Number == Number && vn.Intermediate == Intermediate && vn.Build == Build && vn.Revision == Revision);
		}

		/// <summary>
		/// Sums the four parts, so versions that are Equal always get the same hash.
		/// </summary>
		public override int GetHashCode()
		{
			return Number.GetHashCode() + Intermediate.GetHashCode() + Build.GetHashCode() + Revision.GetHashCode();
		}

		public static bool operator ==(VersionNumber val1, VersionNumber val2)
		{
			// ReferenceEquals makes two nulls equal; the object casts below avoid calling this
			// operator recursively.
			if (Object.ReferenceEquals(val1, val2)) return true;
			if ((object)val1 == null || (object)val2 == null) return false;

			return val1.Equals(val2);
		}

		public static bool operator !=(VersionNumber val1, VersionNumber val2)
		{
			return !(val1 == val2);
		}

		public static bool operator >(VersionNumber val1, VersionNumber val2)
		{
			// This null test goes through the overloaded ==, which is null-safe. Any null operand
			// gives false, even when both are null.
			if (val1 == null || val2 == null) return false;
			if (val1 == val2) return false;

			return val1.CompareTo(val2) == 1;
		}

		public static bool operator <(VersionNumber val1, VersionNumber val2)
		{
			if (val1 == null || val2 == null) return false;
			if (val1 == val2) return false;

			return val1.CompareTo(val2) == -1;
		}

		public static bool operator >=(VersionNumber val1, VersionNumber val2)
		{
			if (val1 == null || val2 == null) return false;
			// Equal values return true first; otherwise the result is true only when CompareTo
			// returns exactly 1.
			if (val1 == val2) return true;

			return val1.CompareTo(val2) == 1;
		}

		public static bool operator <=(VersionNumber val1, VersionNumber val2)
		{
			if (val1 == null || val2 == null) return false;
			if (val1 == val2) return true;

			return val1.CompareTo(val2) == -1;
		}

		public override string ToString()
		{
			return string.Format("{0}.{1}.{2}.{3}", Number, Intermediate, Build, Revision);
		}
	}

	#endregion
}
