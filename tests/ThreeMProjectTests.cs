/*
 * Loads prescriptions built by TestFiles and checks what ThreeMProject derives from them. This
 * covers the case id, address, patient and doctor, bridges with their pontics, margins, jaw
 * checks, and whether the listed scan files exist. Each project is written as
 * case-prescription.xml into a TestFiles folder, so scan files are looked for beside it.
 */
using System;
using System.IO;
using System.Linq;

using exoScanManager;
using SylaNex.ThreeM.Model;
using Xunit;

namespace SylaNex.ThreeM.Tests {
    public class ThreeMProjectTests {
        /// <summary>
        /// Writing into the caller's folder lets a test first place scan files there. Reusing the
        /// folder overwrites the previous prescription.
        /// </summary>
        private static ThreeMProject Load(TestFiles files, string restorations, params string[] scanFiles) {
            var project = ThreeMProject.LoadProject(files.Write("case-prescription.xml", TestFiles.Prescription(restorations, scanFiles)));
            project.Init();
            return project;
        }

        private static ThreeMProject Load(string restorations) {
            return Load(new TestFiles(), restorations);
        }

        [Fact]
        public void LoadProject_ReadsCaseTeethBridgesAndMargins() {
            var project = Load(TestFiles.Restoration(1, "crown", new[] { 14 }, material: "LavaPlus", shade: "A2")
                + TestFiles.Restoration(2, "bridge", new[] { 46, 44 }, material: "Zirconia", shade: "B1"));

            // ProjectId is the case date in short date form, then " - " and the case id. The
            // expected text is built with the same format so it holds in any culture.
            Assert.Equal(string.Format("{0:d} - 4711", new DateTime(2026, 12, 1, 9, 30, 0)), project.ProjectId);
            Assert.Equal("Smile Dental, Main Street 5, Springfield, IL 62701", project.ProjectDef.ShippingAddress.GetAsString(", "));
            // An empty address gives "-" rather than an empty string, even with a null separator.
            Assert.Equal("-", new Address().GetAsString(null));
            Assert.Equal("Kerr", project.Patient.LastName);
            Assert.Equal("Bell", project.Doctor.LastName);

            // Teeth holds only the crown. The bridge's teeth are reached through Bridges.
            var crown = Assert.Single(project.Teeth);
            Assert.Equal(14, crown.ToothId);
            Assert.Equal("LavaPlus", crown.Material.Name);
            Assert.Equal("A2", crown.Material.Shade);

            var bridge = Assert.Single(project.Bridges);
            // Teeth 46 and 44 come back ordered as 44, 45, 46, with the gap tooth 45 added as a
            // pontic. The pontic takes the bridge's material, since Teeth[1] is 45.
            Assert.Equal(new[] { 44, 45, 46 }, bridge.Teeth.Select(t => t.ToothId));
            Assert.Equal(new[] { 45 }, bridge.Teeth.Where(t => t.IsPontic).Select(t => t.ToothId));
            Assert.Equal("44-46", bridge.BridgeIdLocalized);
            Assert.True(bridge.ContainsTooth("45"));
            Assert.False(bridge.ContainsTooth("14"));
            Assert.Equal("Zirconia", bridge.Teeth[1].Material.Name);

            var margin = Assert.Single(project.Margins);
            Assert.Equal("14", margin.ToothIdLocalized);
            Assert.Equal(1.6, margin.Points[1].X);
        }

        [Fact]
        public void LoadProject_FileThatIsNoPrescription_Throws() {
            var path = new TestFiles().Write("order.xml", "<order><case id=\"1\"/></order>");
            // A file whose root element is not the prescription makes loading throw
            // InvalidOperationException instead of returning a partial project.
            Assert.Throws<InvalidOperationException>(() => ThreeMProject.LoadProject(path));
        }

        [Fact]
        public void Bridge_PonticsFromMissingTeethElseFromGapsInArchOrder() {
            // "Bridge" with a capital letter is still taken as a bridge.
            var project = Load(TestFiles.Restoration(1, "Bridge", new[] { 21, 12 })
                + TestFiles.Restoration(2, "bridge", new[] { 14, 16 })
                + TestFiles.Restoration(3, "bridge", new[] { 24, 27 }, missing: new[] { 25 })
                + TestFiles.Restoration(4, "inlay", new[] { 36 }));

            var bridges = project.Bridges.ToList();
            // Teeth 12 and 21 sit at arch positions 7 and 9. Position 8 is tooth 11, which fills
            // the gap across the midline.
            Assert.Equal(new[] { 12, 11, 21 }, bridges[0].Teeth.Select(t => t.ToothId));
            Assert.Equal("12-21", bridges[0].BridgeIdLocalized);
            // Teeth 14 and 16 sit at arch positions 5 and 3, so the order runs 16, 15, 14.
            Assert.Equal(new[] { 16, 15, 14 }, bridges[1].Teeth.Select(t => t.ToothId));
            // With missing teeth listed, only those become pontics. Tooth 26 is not added even
            // though it lies in the gap.
            Assert.Equal(new[] { 24, 25, 27 }, bridges[2].Teeth.Select(t => t.ToothId));
            Assert.Equal(new[] { 25 }, bridges[2].Teeth.Where(t => t.IsPontic).Select(t => t.ToothId));
            Assert.Equal(new[] { 36 }, project.Restorations[3].Teeth.Select(t => t.ToothId));
            // A non-bridge restoration has no bridge id, so the value is null.
            Assert.Null(project.Restorations[3].BridgeIdLocalized);
        }

        [Fact]
        public void JawChecks_CountBridgeTeethAndPontics() {
            var lowerBridge = TestFiles.Restoration(1, "bridge", new[] { 44, 46 });
            var bridgeOnly = Load(lowerBridge);
            Assert.True(bridgeOnly.AllSameJaw());
            Assert.True(bridgeOnly.IsLowerOnly());
            Assert.False(bridgeOnly.IsUpperOnly());

            var bothJaws = Load(lowerBridge + TestFiles.Restoration(2, "crown", new[] { 14 }));
            Assert.False(bothJaws.AllSameJaw());
            Assert.False(bothJaws.IsLowerOnly());
            Assert.False(bothJaws.IsUpperOnly());

            // Bridge 11 to 22 is entirely upper, so pairing it with the lower bridge mixes jaws.
            Assert.False(Load(lowerBridge + TestFiles.Restoration(2, "bridge", new[] { 11, 22 })).AllSameJaw());

            var upperCrowns = Load(TestFiles.Restoration(1, "crown", new[] { 11, 21 }));
            Assert.True(upperCrowns.AllSameJaw());
            Assert.True(upperCrowns.IsUpperOnly());

            var noTeeth = Load("");
            // With no teeth, AllSameJaw holds, but neither single-jaw check does.
            Assert.True(noTeeth.AllSameJaw());
            Assert.False(noTeeth.IsUpperOnly());
            Assert.False(noTeeth.IsLowerOnly());
        }

        [Fact]
        public void ContainsScanForJaw_MatchesMaxillaAndMandibleInAnyCase() {
            // The scan file name matches "maxilla" regardless of case. Jaws.None matches nothing.
            var project = Load(new TestFiles(), "", "Case_MAXILLA-hs.ply");
            Assert.True(project.ContainsScanForJaw(Jaws.Upper));
            Assert.False(project.ContainsScanForJaw(Jaws.Lower));
            Assert.False(project.ContainsScanForJaw(Jaws.None));
        }

        [Fact]
        public void IsScanDataComplete_EveryScanFileBesideThePrescription() {
            var files = new TestFiles();
            files.Write("maxilla.ply");
            Assert.True(Load(files, "", "maxilla.ply").IsScanDataComplete());
            Assert.False(Load(files, "", "maxilla.ply", "mandible.ply").IsScanDataComplete());
            // A prescription with no scan files counts as complete.
            Assert.True(Load(new TestFiles(), "").IsScanDataComplete());

            var unplaced = new ThreeMProject { ScanList = Load(files, "", "maxilla.ply").ScanList };
            // A project that was never loaded from a file has no folder to look in, so the answer
            // is null rather than false.
            Assert.Null(unplaced.IsScanDataComplete());
        }

        [Fact]
        public void IsScanDataAvail_TakesPlainAndHsVariantsOfPlyScans() {
            var files = new TestFiles();
            files.Write("maxilla-hs.ply");
            files.Write("mandible.ply");
            // This passes although missing.stl is absent. Each listed name differs from a file on
            // disk only in its plain or -hs suffix.
            Assert.True(Load(files, "", "maxilla-12.ply", "mandible-hs.ply", "missing.stl").IsScanDataAvail());
            // This fails because no bite file of any variant exists. A project with no scans at
            // all also gives false.
            Assert.False(Load(files, "", "maxilla-hs.ply", "bite-hs.ply").IsScanDataAvail());
            Assert.False(Load(new TestFiles(), "").IsScanDataAvail());
        }
    }
}
