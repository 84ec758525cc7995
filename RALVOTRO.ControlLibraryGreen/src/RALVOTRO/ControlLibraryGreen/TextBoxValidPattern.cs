namespace RALVOTRO.ControlLibraryGreen
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Шаблон валидации.
    /// </summary>
    public enum TextBoxValidPattern
    {
        /// <summary>
        /// Без ограничений.
        /// </summary>
		None=0,

        /// <summary>
        /// Только буквы.
        /// </summary>
        OnlyRusChar = 1,

        /// <summary>
        /// Только буквы и цыфры.
        /// </summary>
		OnlyRusCharDigit = 2,

        /// <summary>
        /// Только буквы русские и английские.
        /// </summary>
		OnlyRusEngChar = 3,

        /// <summary>
        /// Только буквы русские и английские и цыфры.
        /// </summary>
		OnlyRusEngCharDigit=4,


        /// <summary>
        /// Только цыфры с пробелами между 3-мя знаками.
        /// </summary>
		OnlyNum = 5,

        /// <summary>
        /// Только цыфры без пробелов.
        /// </summary>
		OnlyNumWoSpace = 6,

        /// <summary>
        /// Только цыфры Double (с запятой или точкой).
        /// </summary>
        OnlyDouble = 7,

        /// <summary>
        /// Только цыфры Double (с точкой).
        /// </summary>
        OnlyDecimal = 8,

        /// <summary>
        /// Только цыфры Double (с запятой).
        /// </summary>
        OnlyFraction = 9,

        /// <summary>
        /// Только дата.
        /// </summary>
        OnlyDate=10,

        /// <summary>
        /// Только процент.
        /// </summary>
        OnlyPercent=11,

        /// <summary>
        /// Только снилс.
        /// </summary>
        OnlySNILS=12,

        /// <summary>
        /// Только цыфры Double (с запятой или точкой) и спец символы (/)
        /// </summary>
        OnlyDoubleAndSymbol = 13
    }
}
