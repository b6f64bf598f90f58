/*
 * Checks how MappingDB answers lookups after being read from an inline mapping file and given
 * three lab work types. One test covers reconstruction types, parameter overrides, work types,
 * materials and model reconstructions. The other covers bridge and pontic teeth, which resolve
 * through the bridge settings.
 */
using System.IO;

using DentalConfig;
using SylaNex.Base.WorkParameters.DAO;
using SylaNex.Base.WorkParameters.Model;
using SylaNex.ThreeM.Model.Mappings;
using Xunit;

namespace SylaNex.ThreeM.Tests {
    public class MappingDBTests {
        /// <summary>
        /// The file holds three type mappings and one material mapping. It has two model
        /// reconstructions keyed by a Type attribute, and bridge settings naming the abutment and
        /// pontic types.
        /// </summary>
        private const string MappingFile = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ImportMappings>
  <ReconstructionTypeMappings>
    <ReconstructionTypeMapping>
      <TypeImport>crown</TypeImport>
      <DefaultMaterial>ZrO2</DefaultMaterial>
      <ParamsToOverwrite>
        <TextualParam id=""occlusion"" value=""light"" />
        <TextualParam id=""note"" />
      </ParamsToOverwrite>
      <ReconstructionType>Crown</ReconstructionType>
    </ReconstructionTypeMapping>
    <ReconstructionTypeMapping>
      <TypeImport>bridge</TypeImport>
      <DefaultMaterial>NEM</DefaultMaterial>
      <ReconstructionType>Bridge</ReconstructionType>
    </ReconstructionTypeMapping>
    <ReconstructionTypeMapping>
      <TypeImport>veneer</TypeImport>
      <ReconstructionType>Veneer</ReconstructionType>
    </ReconstructionTypeMapping>
  </ReconstructionTypeMappings>
  <MaterialMappings>
    <MaterialMapping>
      <MaterialImport>LavaPlus</MaterialImport>
      <Material>ZrO2;Ceramic</Material>
    </MaterialMapping>
  </MaterialMappings>
  <ModelReconstructions>
    <Reconstruction Type=""healthy"">
      <RecoType>SawCutModel</RecoType>
    </Reconstruction>
    <Reconstruction Type=""BiteSplint"">
      <RecoType>Splint</RecoType>
    </Reconstruction>
  </ModelReconstructions>
  <BridgeSettings>
    <StumpReconstruction>Abutment</StumpReconstruction>
    <PonticReconstruction>Pontic</PonticReconstruction>
  </BridgeSettings>
</ImportMappings>";

        /// <summary>
        /// Crown, Bridge and Pontic are the only work types. The veneer mapping's Veneer type
        /// therefore has no work type.
        /// </summary>
        private static MappingDB Load() {
            var db = (MappingDB)ConfigBase.GetXmlSerializer(typeof(MappingDB)).Deserialize(new StringReader(MappingFile));
            db.DAOFactory = new DAOFactory(new[] { new WorkType { Name = "Crown" }, new WorkType { Name = "Bridge" }, new WorkType { Name = "Pontic" } });
            return db;
        }

        [Fact]
        public void MappingFile_MapsScannerTypesAndMaterialsToTheLab() {
            var db = Load();

            var crown = db.GetReconstructionTypeMappingForThreeMReco("crown");
            Assert.Equal("Crown", crown.ReconstructionType);
            Assert.Equal("ZrO2", crown.DefaultMaterial);
            // A listed parameter with no value still counts as overwritten but yields null.
            // Parameter ids, like import types, are matched case-sensitively.
            Assert.True(crown.IsParam2Overwrite("note"));
            Assert.Null(crown.Param2OverwriteValue("note"));
            Assert.Equal("light", crown.Param2OverwriteValue("occlusion"));
            Assert.False(crown.IsParam2Overwrite("Occlusion"));
            Assert.Null(db.GetReconstructionTypeMappingForThreeMReco("Crown"));

            Assert.Equal("Crown", db.GetWorkTypeForThreeMReco("crown").Name);
            // Two different reasons give null here. Veneer has a mapping but no work type of that
            // name, while inlay has no mapping at all.
            Assert.Null(db.GetWorkTypeForThreeMReco("veneer"));
            Assert.Null(db.GetWorkTypeForThreeMReco("inlay"));

            // The material value comes back as the whole semicolon-separated text, unsplit, and
            // the material name is matched case-sensitively.
            Assert.Equal("ZrO2;Ceramic", db.GetMaterialShortNameListForThreeMMaterial("LavaPlus"));
            Assert.Null(db.GetMaterialShortNameListForThreeMMaterial("lavaplus"));

            Assert.Equal("SawCutModel", db.GetModelReconstruction(ReconstructionType.Healthy).RecoType);
            Assert.Equal("Splint", db.GetModelReconstruction(ReconstructionType.BiteSplint).RecoType);
            // Unknown has no Reconstruction element, so the lookup yields null rather than a
            // default.
            Assert.Null(db.GetModelReconstruction(ReconstructionType.Unknown));
        }

        [Fact]
        public void BridgeAndPontic_MapThroughBridgeSettings() {
            var db = Load();

            // Upper-case "BRIDGE" misses the case-sensitive "bridge" mapping, yet it still
            // resolves to the bridge settings' abutment type. It keeps the type id as passed and
            // carries no default material.
            var abutment = db.GetReconstructionTypeMappingForThreeMReco("BRIDGE");
            Assert.Equal("Abutment", abutment.ReconstructionType);
            Assert.Equal("BRIDGE", abutment.TypeImport.TypeId);
            Assert.Null(abutment.DefaultMaterial);
            // Lower-case "bridge" hits its own mapping and so carries that mapping's default
            // material, NEM.
            Assert.Equal("NEM", db.GetReconstructionTypeMappingForThreeMReco("bridge").DefaultMaterial);

            // The pontic placeholder resolves to the pontic type from the bridge settings, again
            // without a default material.
            var pontic = db.GetReconstructionTypeMappingForThreeMReco(MappingDB.PonticPlaceholder);
            Assert.Equal("Pontic", pontic.ReconstructionType);
            Assert.Null(pontic.DefaultMaterial);
        }
    }
}
