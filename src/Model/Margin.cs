using System.Collections.Generic;
using System.Xml.Serialization;
using DentalConfig;

namespace SylaNex.ThreeM.Model
{
    /// <summary>
    /// Margin line traced on one tooth, as a list of 3D points.
    /// </summary>
    public class Margin
    {
        [XmlAttribute("tooth")]
        public int Tooth { get; set; }
        [XmlElement("point")]
        public List<Point3> Points { get; set; }

        public string ToothIdLocalized
        {
            get { return I18nProvider.GetToothNumberForDisplay(Tooth); }
        }
    }

    /// <summary>
    /// Value type, so copies of a point never share state.
    /// </summary>
    public struct Point3
    {
        [XmlAttribute("x")]
        public double X { get; set; }
        [XmlAttribute("y")]
        public double Y { get; set; }
        [XmlAttribute("z")]
        public double Z { get; set; }
    }
}
