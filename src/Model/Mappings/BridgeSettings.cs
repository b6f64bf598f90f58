/*
 * Names the reconstruction types that MappingDB assigns to bridge abutments (StumpReconstruction)
 * and to pontics (PonticReconstruction).
 */
using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.Mappings {

    public class BridgeSettings {
        public string StumpReconstruction {
            get;
            set;
        }

        public string PonticReconstruction {
            get;
            set;
        }

    }
}
