using System.Collections.Generic;
using System.Xml.Serialization;

namespace JALVERA.Common.BL.PaediatricEmergencies
{
    /// <summary>Drug library loaded from XML/{Code}.xml.</summary>
    [XmlRoot("DrugLibrary")]
    public class DrugLibrary
    {
        [XmlElement("Class")]
        public List<DrugClass> Classes = new List<DrugClass>();
    }

    /// <summary>A named group of drugs.</summary>
    public class DrugClass
    {
        [XmlAttribute] public string Name;
        [XmlElement("Drug")]
        public List<Drug> Drugs = new List<Drug>();
    }

    /// <summary>A drug with its per-kg dose; Strength is Unit per mL, 0 when not given.</summary>
    public class Drug
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Route;
        [XmlAttribute] public string Unit;
        [XmlAttribute] public double DosePerKg;
        [XmlAttribute] public double Strength;
        [XmlAttribute] public string Comments;
        [XmlAttribute] public string Administration;
    }
}
