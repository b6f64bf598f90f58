using System.Xml;
using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model
{
    /// <summary>
    /// A scan entry naming its file.
    /// </summary>
    public class Scan
    {
        [XmlAttribute("id")]
        public string Id { get; set; }
        [XmlElement("scanfile")]
        public string FileName { get; set; }
    }
}
