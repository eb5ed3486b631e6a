using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace JALVERA.Common
{
    /// <summary>Event arguments carrying a single string result.</summary>
    public class MyEventArgs : EventArgs
    {
        public string ReturnValue;

        public MyEventArgs(string psReturnValue)
        {
            ReturnValue = psReturnValue;
        }
    }
}

namespace JALVERA.Common.BL
{
    /// <summary>List of drug library settings loaded from classsettings.xml.</summary>
    [XmlRoot("ClassSettings")]
    public class AppClassSettings
    {
        [XmlElement("ClassSetting")]
        public List<AppClassSetting> ClassSettings = new List<AppClassSetting>();
    }

    /// <summary>One drug library setting; Code names the data file XML/{Code}.xml.</summary>
    public class AppClassSetting
    {
        [XmlAttribute] public int Id;
        [XmlAttribute] public string Code;
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Description;
    }

    /// <summary>One selectable item in a list dialog.</summary>
    public class ListItem
    {
        public int Id;
        public string Code;
        public string Name;
        public string Description;
    }

    /// <summary>Items shown in a list dialog.</summary>
    public class AppListItems
    {
        public List<ListItem> ListItems;
    }

    /// <summary>One computed result row, either a class header or a drug dose.</summary>
    public class CalcResult
    {
        public bool IsClassHeader;
        public string ClassName;
        public string Drug;
        public string Route;
        public string Dose;
        public string Formula;
        public string Comments;
        public string Administration;
    }

    /// <summary>Computed result rows in display order.</summary>
    public class CalcResults
    {
        public List<CalcResult> Rows = new List<CalcResult>();
    }
}
