using SylaNex.Base.WorkParameters.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.Mappings {
  /// <summary>
  /// One scanner restoration type mapped to a lab work type name, a default material and text
  /// parameters to force.
  /// </summary>
  public class ReconstructionTypeMapping {
    /// <summary>
    /// You can use a "bridge" type here; then the bridging settings in the
    /// mapping file will be used to to map brige abutments and pontics
    /// </summary>
    [XmlElement("TypeImport")]
    public ThreeMRecoType TypeImport { get; set; }
    public string DefaultMaterial { get; set; }
    public string ReconstructionType { get; set; }
    [XmlArray("ParamsToOverwrite")]
    [XmlArrayItem("TextualParam")]
    public List<TextualParamMapping> Params2Overwrite { get; set; }

    public override string ToString() {
      // Shows an empty count when no overwrite list is configured, to tell it apart from an empty
      // list ("0").
      return $"3m {TypeImport.TypeId}, reco default {ReconstructionType}, params 2 overwrite { (Params2Overwrite == null ? "": ""+ Params2Overwrite.Count) }";
    }

    /// <summary>
    /// Parameter ids are compared case-sensitively; a missing list means nothing is overwritten.
    /// </summary>
    public bool IsParam2Overwrite(string paramName) {
      if (Params2Overwrite == null) {
        return false;
      }
      TextualParamMapping param = Params2Overwrite.FirstOrDefault(p => p.Id == paramName);
      return (param != null);
    }

    /// <summary>
    /// Returns null both when the parameter is absent and when it is listed without a value.
    /// </summary>
    public string Param2OverwriteValue(string paramName) {
      if (Params2Overwrite == null) {
        return null;
      }
      TextualParamMapping param = Params2Overwrite.FirstOrDefault(p => p.Id == paramName);
      if (param != null) {
        return param.Value;
      }
      return null;
    }
  }
}
