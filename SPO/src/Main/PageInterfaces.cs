using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SPO.Main
{
    /// <summary>
    /// The hint window of the main window: a title and text, or blocks of a document.
    /// </summary>
    public interface IInfoWin
    {
        void ShowInfoWin(string ATitle, string AText);
        void ShowInfoWin(Block e);
        void AppendToInfoWin(Block e);
        void SetInfoWinCaption(string ACaption);
    }

    /// <summary>
    /// A page that takes part in opening a declaration from a file.
    /// </summary>
    public interface ILoad
    {
    }

    /// <summary>
    /// A window of methodical recommendations for one part of the declaration.
    /// </summary>
    public interface IMethodWin
    {
        int GetMethodId();
        void Show();
        bool Focus();
        event EventHandler<CloseWindowArgs> OnCloseWindow;
    }

    /// <summary>
    /// Ids of the methodical recommendations, one per part; each window reports its own.
    /// </summary>
    public enum MethodList
    {
        TitleList = 1,
        Part1,
        Part2,
        Part31,
        Part32,
        Part4,
        Part51,
        Part52,
        Part61,
        Part62
    }

    /// <summary>
    /// Where an item control sits on its section page: its grid, the title of its group and the
    /// directory tables of its window.
    /// </summary>
    public class ItemInfo
    {
        public Grid OwneredGrid { get; set; }
        public string OwneredTitle { get; set; }
        public List<string> OwneredSprs { get; set; }
    }

    /// <summary>
    /// Settings of a title sheet: its place in the form and whose data it holds.
    /// </summary>
    public class TitleListSettings
    {
        public int Index { get; set; }
        public bool IsMember { get; set; }
        public bool SelectBt { get; set; }
        public bool BackBt { get; set; }
        public bool IsChild { get; set; }
        public bool IsSelf { get; set; }
    }

    /// <summary>
    /// Kinds of input a field accepts.
    /// </summary>
    public enum CustomValidationType
    {
        Float,
        OnlyChar,
        OnlyNum,
        FloatMoreZero,
        FloatMax100,
        OnlyCharAndEng,
        OnlyCharEngDigit,
        OnlyFraction,
        OnlyDate
    }

    /// <summary>
    /// Checks a date field can be set to; each check and each hint is one flag.
    /// </summary>
    public enum DateCheckMessage
    {
        MoreToDay,
        MoreToDayHint,
        RangePeriod,
        RangePeriodHint,
        FixDay,
        FixDayHint,
        CorrectFixDayHint,
        CorrectRangePeriodHint,
        AgeLess18YearToFixDayHint,
        AgeMore18YearToFixDayHint
    }
}
