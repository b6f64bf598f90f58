using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.Mappings {
  /// <summary>
  /// One forced text parameter, given as id and value attributes.
  /// </summary>
  public class TextualParamMapping {
    [XmlAttribute("id")]
    public string Id { get; set; }
    [XmlAttribute("value")]
    public string Value { get; set; }
  }
}
