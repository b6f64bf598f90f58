using SylaNex.Base.PracticeParameters;
using System;
using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.Mappings {
  public class Reconstruction {
    public string RecoType;
    public string Material;

    [XmlAttribute("Type")]
    public string TypeString { get; set; }
    /// <summary>
    /// Parses the XML "Type" attribute case-insensitively; empty or unknown text yields
    /// ReconstructionType.Unknown rather than throwing.
    /// </summary>
    public ReconstructionType Type { get {
        if (string.IsNullOrEmpty(TypeString)) {
          return ReconstructionType.Unknown;
        }
        ReconstructionType result = ReconstructionType.Unknown;
        Enum.TryParse(TypeString, true, out result);
        return result;
      } }
  }
}
