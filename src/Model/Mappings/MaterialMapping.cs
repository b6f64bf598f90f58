using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.Mappings {
  /// <summary>
  /// Maps one scanner material code to a lab material string.
  /// </summary>
  public class MaterialMapping {
    [XmlElement("MaterialImport")]
    public ThreeMMaterial MaterialImport { get; set; }

    /// <summary>
    /// may contain more than one material (for multilayer restos)
    /// </summary>
    [XmlElement("Material")]
    public string Material { get; set; }
  }
}
