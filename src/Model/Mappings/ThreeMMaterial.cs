using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.Mappings {
  /// <summary>
  /// Scanner material code, read from the element text.
  /// </summary>
  public class ThreeMMaterial {
    [XmlText]
    public string MaterialId { get; set; }
  }
}
