/*
 * Holds import mappings read from XML (reconstruction type mappings, material mappings, model
 * reconstructions and bridge settings) and answers lookups by incoming type or material id.
 * Lookups compare ids exactly and case-sensitively with FirstOrDefault, so with duplicate ids the
 * earliest entry wins, and each returns null when its list is null or nothing matches. Bridge
 * abutments and pontics get mappings synthesized from BridgeSettings, keyed by the literal
 * "bridge" and by PonticPlaceholder. DAOFactory is not deserialized and must be assigned before
 * GetWorkTypeForThreeMReco runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using SylaNex.Base.WorkParameters.DAO;
using SylaNex.Base.WorkParameters.Model;

using log4net;

namespace SylaNex.ThreeM.Model.Mappings {
    public enum ReconstructionType {
        Unknown,
        Healthy,
        BiteSplint
    }

    public enum Rules {
        Rule1,
        Rule2,
        Rule3
    }

    [XmlRoot("ImportMappings")]
    public class MappingDB {
        [XmlArray("ReconstructionTypeMappings"), XmlArrayItem("ReconstructionTypeMapping")]
        public List<ReconstructionTypeMapping> ReconstructionTypeMappings {
            get;
            set;
        }

        /// <summary>
        /// Static, so XmlSerializer neither reads nor writes it. Restoration.Init stamps it on
        /// pontic teeth, and Tooth.IsPontic and GetReconstructionTypeMappingForThreeMReco compare
        /// against it.
        /// </summary>
        public static string PonticPlaceholder = "exoPonticPlaceholderFor3M";

        [XmlArray("MaterialMappings"), XmlArrayItem("MaterialMapping")]
        public List<MaterialMapping> MaterialMappings {
            get;
            set;
        }

        public List<Reconstruction> ModelReconstructions {
            get;
            set;
        }

        public Reconstruction DefaultReconstruction;

        public BridgeSettings BridgeSettings {
            get;
            set;
        }

        [XmlIgnore]
        public DAOFactory DAOFactory;

        public WorkType GetWorkTypeForThreeMReco(string id) {
            if (ReconstructionTypeMappings == null) {
                return null;
            }

            // find mapping Reco
            var m = ReconstructionTypeMappings.FirstOrDefault(rt => rt.TypeImport.TypeId == id);
            if (m == null) {
                return null;
            }

            // The mapping's ReconstructionType string is the key handed to the work type DAO;
            // DAOFactory is null after deserialization unless set.
            return DAOFactory.WorkTypeDAO.GetItem(m.ReconstructionType);
        }

        public ReconstructionTypeMapping GetReconstructionTypeMappingForThreeMReco(string id) {
            if (ReconstructionTypeMappings == null) {
                return null;
            }

            // Pontics get a mapping built on each call from BridgeSettings.PonticReconstruction,
            // with no default material and no params to overwrite, so IsParam2Overwrite is false
            // for them. This case, like the others, still needs ReconstructionTypeMappings to be
            // non-null.
            if (PonticPlaceholder == id) {
                // a pontic enhanced with default mapping data
                return new ReconstructionTypeMapping() {
                    ReconstructionType = BridgeSettings.PonticReconstruction,
                    TypeImport = new ThreeMRecoType() {
                        TypeId = id
                    }
                };
            }
            else if ("bridge".Equals(id, StringComparison.InvariantCultureIgnoreCase)) {
                // The bridge placeholder enhanced with default mapping data
                var m = ReconstructionTypeMappings.FirstOrDefault(rt => rt.TypeImport.TypeId == id);
                // A configured mapping whose TypeId equals id exactly supplies only the default
                // material; the reconstruction type comes from BridgeSettings.StumpReconstruction.
                // The branch is chosen case-insensitively but this match is case-sensitive, so
                // "Bridge" picks up only a mapping written "Bridge".
                var mat = m != null ? m.DefaultMaterial : null;
                return new ReconstructionTypeMapping() {
                    ReconstructionType = BridgeSettings.StumpReconstruction,
                    TypeImport = new ThreeMRecoType() {
                        TypeId = id
                    },
                    DefaultMaterial = mat
                };
            }
            else {
                // find mapping Reco
                return ReconstructionTypeMappings.FirstOrDefault(rt => rt.TypeImport.TypeId == id);
            }
        }

        /// <summary>
        /// Returns the Material text of the first mapping whose MaterialId equals id exactly, or
        /// null when none does.
        /// </summary>
        public string GetMaterialShortNameListForThreeMMaterial(string id) {
            if (MaterialMappings == null) {
                return null;
            }

            // find mapping material
            var m = MaterialMappings.FirstOrDefault(mm => mm.MaterialImport.MaterialId == id);
            if (m == null) {
                return null;
            }

            return m.Material;
        }

        /// <summary>
        /// Compares the parsed Type, so entries with a missing or unparseable Type attribute match
        /// a request for Unknown.
        /// </summary>
        public Reconstruction GetModelReconstruction(ReconstructionType type) {
            if (ModelReconstructions == null) {
                return null;
            }

            var m = ModelReconstructions.FirstOrDefault(r => r.Type == type);
            return m;
        }
    }

    public class MaterialMapping {
        [XmlElement("MaterialImport")]
        public ThreeMMaterial MaterialImport {
            get;
            set;
        }

        /// <summary>
        /// may contain more than one material (for multilayer restos)
        /// </summary>
        [XmlElement("Material")]
        public string Material {
            get;
            set;
        }
    }

    public class Reconstruction {
        [XmlAttribute("Type")]
        public string TypeString {
            get;
            set;
        }
        public string RecoType;

        /// <summary>
        /// Read-only, so XmlSerializer skips it and it is recomputed from TypeString on each
        /// access. Parsing ignores case and falls back to Unknown: "bitesplint" gives BiteSplint,
        /// "crown" gives Unknown, and numeric text such as "2" also parses, to BiteSplint.
        /// </summary>
        public ReconstructionType Type {
            get {
                if (string.IsNullOrEmpty(TypeString)) {
                    return ReconstructionType.Unknown;
                }

                var type = ReconstructionType.Unknown;
                Enum.TryParse<ReconstructionType>(TypeString, true, out type);
                return type;
            }
        }

        public string Material;
    }

    public class ReconstructionTypeMapping {
        /// <summary>
        /// You can use a "bridge" type here; then the bridging settings in the
        /// mapping file will be used to to map brige abutments and pontics
        /// </summary>
        [XmlElement("TypeImport")]
        public ThreeMRecoType TypeImport {
            get;
            set;
        }

        public string DefaultMaterial { get; set; }

        [XmlArray("ParamsToOverwrite"), XmlArrayItem("TextualParam")]
        public List<TextualParamMapping> Params2Overwrite {
            get;
            set;
        }

        public string ReconstructionType {
            get;
            set;
        }

        public override string ToString() {
            string str = "3m {0}, reco default {1}, params 2 overwrite {2}";
            return string.Format(str, TypeImport.TypeId, this.ReconstructionType, Params2Overwrite?.Count);
        }

        public bool IsParam2Overwrite(string paramName) {
            if (Params2Overwrite == null) {
                return false;
            }

            return Params2Overwrite.FirstOrDefault(p => p.Id == paramName) != null;
        }

        /// <summary>
        /// Returns the value of the first param whose Id matches exactly; null means either no such
        /// param or one without a value, which IsParam2Overwrite tells apart.
        /// </summary>
        public string Param2OverwriteValue(string paramName) {
            if (Params2Overwrite == null) {
                return null;
            }
            
            var p = Params2Overwrite.FirstOrDefault(tp => tp.Id == paramName);
            if (p != null) {
                return p.Value;
            }

            return null;
        }
    }

    public class TextualParamMapping {
        [XmlAttribute("id")]
        public string Id {
            get;
            set;
        }

        [XmlAttribute("value")]
        public string Value {
            get;
            set;
        }
    }

    public class ThreeMMaterial {
        [XmlText]
        public string MaterialId {
            get;
            set;
        }
    }

    public class ThreeMRecoType {
        /// <summary>
        /// XmlText maps the element's text content, so &lt;TypeImport&gt;bridge&lt;/TypeImport&gt;
        /// yields TypeId "bridge".
        /// </summary>
        [XmlText]
        public string TypeId {
            get;
            set;
        }
    }
}
