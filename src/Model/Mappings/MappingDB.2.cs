using SylaNex.Base.WorkParameters.DAO;
using SylaNex.Base.WorkParameters.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.Mappings {

  /// <summary>
  /// Root of the mapping file that translates scanner restoration and material codes into lab work
  /// types and materials.
  /// </summary>
  [XmlRoot("ImportMappings")]
  public class MappingDB {
    /// <summary>
    /// Reserved id standing for a pontic; it is matched before the regular mappings and answered
    /// from BridgeSettings.
    /// </summary>
    public static string PonticPlaceholder = "exoPonticPlaceholderFor3M";
    public Reconstruction DefaultReconstruction;

    [XmlArray("ReconstructionTypeMappings")]
    [XmlArrayItem("ReconstructionTypeMapping")]
    public List<ReconstructionTypeMapping> ReconstructionTypeMappings { get; set; }

    [XmlArrayItem("MaterialMapping")]
    [XmlArray("MaterialMappings")]
    public List<MaterialMapping> MaterialMappings { get; set; }

    public List<Reconstruction> ModelReconstructions { get; set; }
    public BridgeSettings BridgeSettings { get; set; }

    /// <summary>
    /// Not serialized; must be set after loading or GetWorkTypeForThreeMReco throws on a matched
    /// id.
    /// </summary>
    [XmlIgnore]
    public DAOFactory DAOFactory;

    public WorkType GetWorkTypeForThreeMReco(string id) {
      if (ReconstructionTypeMappings == null) {
        return null;
      }
      // First match wins, so duplicate TypeIds in the file shadow later entries.
      var rtMapping = ReconstructionTypeMappings.FirstOrDefault(rt => rt.TypeImport.TypeId == id);
      if (rtMapping == null) {
        return null;
      }
      return DAOFactory.WorkTypeDAO.GetItem(rtMapping.ReconstructionType);
    }

    public ReconstructionTypeMapping GetReconstructionTypeMappingForThreeMReco(string id) {
      if (ReconstructionTypeMappings == null) {
        return null;
      }
      // Checked before "bridge" and the list lookup; BridgeSettings must be present or this
      // throws.
      if (PonticPlaceholder == id) {
        return new ReconstructionTypeMapping() {
          ReconstructionType = BridgeSettings.PonticReconstruction,
          TypeImport = new ThreeMRecoType() { TypeId = id }
        };
      }
      if ("bridge".Equals(id, StringComparison.InvariantCultureIgnoreCase)) {
        //bridge abutments need extra care; we return the recomapping for the stump reco type, but change
        //the 3Id to be the same as the passed 3mtype; this will result into a match for the "bridge" type
        //in ScanImport
        string m = ReconstructionTypeMappings.FirstOrDefault(rt => rt.TypeImport.TypeId == id)?.DefaultMaterial;

        return new ReconstructionTypeMapping() {
          ReconstructionType = BridgeSettings.StumpReconstruction,
          TypeImport = new ThreeMRecoType() { TypeId = id },
          DefaultMaterial = m
        };
      }
      var rtMapping = ReconstructionTypeMappings.FirstOrDefault(rt => rt.TypeImport.TypeId == id);
      return rtMapping;

    }

    public string GetMaterialShortNameListForThreeMMaterial(string id) {
      if (MaterialMappings == null) {
        return null;
      }
      // Exact, case-sensitive comparison of material codes; first match wins.
      var matMapping = MaterialMappings.FirstOrDefault(rt => rt.MaterialImport.MaterialId == id);
      if (matMapping == null) {
        return null;
      }
      return matMapping.Material;
    }
    public Reconstruction GetModelReconstruction(ReconstructionType type) {
      if (ModelReconstructions == null) {
        return null;
      }
      return ModelReconstructions.FirstOrDefault(r => r.Type == type);
    }
  }
}
