using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.Mappings {
  /// <summary>
  /// Scanner restoration type code, read from the element text.
  /// </summary>
  public class ThreeMRecoType {
    [XmlText]
    public string TypeId { get; set; }

  }
}
