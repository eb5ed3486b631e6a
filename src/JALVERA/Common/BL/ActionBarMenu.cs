using System.Collections.Generic;
using System.Xml.Serialization;

namespace JALVERA.Common.BL
{
    /// <summary>The drawer entries; SelectedIndex is -1 until an entry is shown.</summary>
    public class ActionBarMenu
    {
        public List<ActionBarMenuItem> Items = new List<ActionBarMenuItem>();
        public int SelectedIndex = -1;
    }

    /// <summary>One drawer entry; its page is created the first time it is chosen.</summary>
    public class ActionBarMenuItem
    {
        public int ID;
        public int IconResource;
        public string Title;
        public bool isSelected;
        public bool isFragmentLoaded;

        public ActionBarMenuItem(int piId, int piIconResource, string psTitle)
        {
            ID = piId;
            IconResource = piIconResource;
            Title = psTitle;
        }
    }

    /// <summary>The entries of a packaged list file (support, other apps, contributors, social media, podcasts).</summary>
    [XmlRoot("Entries")]
    public class WebLinks
    {
        [XmlElement("Entry")]
        public List<WebLink> Entries = new List<WebLink>();
    }

    /// <summary>One list entry; Type is "PDF" for a PDF document.</summary>
    public class WebLink
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Description;
        [XmlAttribute] public string Link;
        [XmlAttribute] public string Type;
    }
}
