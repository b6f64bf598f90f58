/*
 * Runs the plug-in from the command line, in one of two ways chosen by the arguments. The "watch"
 * way asks the watcher factory for a watcher on a folder and prints the file name of every case
 * the watcher announces. The "show" way loads one prescription, prints its case, restorations and
 * jaw and scan checks, and then maps each tooth through the lab's mapping file and work-types
 * file. Each tooth's reconstruction type and tooth number go into a cache, which is printed
 * grouped at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using DentalConfig;
using DentalConfig.Utils;
using exoScanManager;
using SylaNex.Base.WorkParameters.DAO;
using SylaNex.Base.WorkParameters.Model;
using SylaNex.ThreeM;
using SylaNex.ThreeM.Model;
using SylaNex.ThreeM.Model.Mappings;

namespace Host {
    /// <summary>
    /// Does what the host program does with the plug-in: watches a folder for arriving cases, and
    /// reads a case with the lab's mapping file and work types.
    /// </summary>
    class Program {
        static int Main(string[] args) {
            // Only exactly three arguments with a known mode reach the watcher. A mode word other
            // than "direct" or "composed" falls through to the usage text and exit code 2.
            if (args.Length == 3 && args[0] == "watch" && (args[2] == "direct" || args[2] == "composed")) {
                return Watch(args[1], args[2] == "direct" ? ScanImport02ImportMode.DirectProjectImport : ScanImport02ImportMode.ComposedProjectImport);
            }

            // Any exception from loading or mapping is printed with all its inner messages and
            // gives exit code 1. A successful run gives 0.
            if (args.Length == 4 && args[0] == "show") {
                try {
                    Show(args[1], args[2], args[3]);
                    return 0;
                }
                catch (Exception ex) {
                    Console.Error.WriteLine(ExceptionHelper.GetExceptionMessageIncludingInnerExceptions(ex));
                    return 1;
                }
            }

            Console.Error.WriteLine("usage: Host watch <folder> direct|composed");
            Console.Error.WriteLine("       Host show <prescription.xml> <mapping.xml> <work-types file>");
            return 2;
        }

        static int Watch(string folder, ScanImport02ImportMode mode) {
            A3MSystemWatcher watcher;
            try {
                // The factory throws ArgumentException for a relative folder or for a mode value
                // that is not exactly one flag. Its message is printed as the reason.
                watcher = _3MSystemWatcherFactory.Instance.GetSystemWatcher(folder, mode);
            }
            catch (ArgumentException ex) {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            // The handler is attached before Import3MProjects runs. Cases announced during that
            // call would otherwise go unprinted.
            watcher._3MProjectArrived += (sender, e) => Console.WriteLine(e.ProjectFileName);
            watcher.Import3MProjects();
            return 0;
        }

        static void Show(string prescription, string mappingFile, string workTypesFile) {
            var project = ThreeMProject.LoadProject(prescription);
            // Init follows LoadProject here, as it does in every test. The queries below are only
            // exercised after that order.
            project.Init();

            Console.WriteLine("Case:     " + project.ProjectId);
            Console.WriteLine("Patient:  " + project.Patient?.FirstName + " " + project.Patient?.LastName);
            Console.WriteLine("Doctor:   " + project.Doctor?.FirstName + " " + project.Doctor?.LastName);
            Console.WriteLine("Shipping: " + project.ProjectDef.ShippingAddress?.GetAsString(", "));

            // A prescription without restorations yields an empty list, so both loops below simply
            // print nothing.
            var restorations = project.Restorations ?? new List<Restoration>();
            foreach (var reco in restorations) {
                Console.WriteLine("Restoration {0} {1}: teeth {2}, material {3}, shade {4}", reco.Id, reco.RestorationType,
                    string.Join(" ", reco.Teeth.Select(t => t.ToothIdLocalized)), reco.Material, reco.Shade);
                // For a bridge listed as 46 and 44, the teeth come back as 44, 45, 46. This prints
                // "bridge 44-46, pontics 45".
                if (reco.IsBridge) {
                    Console.WriteLine("  bridge {0}, pontics {1}", reco.BridgeIdLocalized,
                        string.Join(" ", reco.Teeth.Where(t => t.IsPontic).Select(t => t.ToothIdLocalized)));
                }
            }

            Console.WriteLine("AllSameJaw {0}, IsUpperOnly {1}, IsLowerOnly {2}", project.AllSameJaw(), project.IsUpperOnly(), project.IsLowerOnly());
            Console.WriteLine("Scan for upper jaw {0}, for lower jaw {1}", project.ContainsScanForJaw(Jaws.Upper), project.ContainsScanForJaw(Jaws.Lower));
            Console.WriteLine("IsScanDataComplete {0}, IsScanDataAvail {1}", project.IsScanDataComplete(), project.IsScanDataAvail());

            MappingDB mappings;
            using (var stream = File.OpenRead(mappingFile)) {
                mappings = (MappingDB)ConfigBase.GetXmlSerializer(typeof(MappingDB)).Deserialize(stream);
            }
            // DAOFactory must be set before GetWorkTypeForThreeMReco, which looks work types up
            // through it. The file holds one work-type name per line, with blank lines skipped and
            // names trimmed.
            mappings.DAOFactory = new DAOFactory(File.ReadAllLines(workTypesFile)
                .Where(line => line.Trim().Length > 0)
                .Select(line => new WorkType { Name = line.Trim() }));

            var teethPerWorkType = new ToothInfo2ToTeethCache();
            foreach (var tooth in restorations.SelectMany(r => r.Teeth)) {
                // Both lookups use the scanner's restoration type as given, and matching is
                // case-sensitive. When nothing matches, "-" is printed in place of the missing
                // value.
                var mapping = mappings.GetReconstructionTypeMappingForThreeMReco(tooth.RestorationType);
                var workType = mappings.GetWorkTypeForThreeMReco(tooth.RestorationType);
                Console.WriteLine("Tooth {0}: scanner type {1}, mapped to {2}, lab work type {3}, lab material {4}", tooth.ToothIdLocalized,
                    tooth.IsPontic ? "pontic" : tooth.RestorationType, mapping?.ReconstructionType ?? "-", workType?.Name ?? "-",
                    mappings.GetMaterialShortNameListForThreeMMaterial(tooth.Material.Name) ?? "-");
                // Only teeth with a mapped reconstruction type are grouped, so unmapped teeth
                // appear in the per-tooth lines but not in the summary.
                if (mapping != null && mapping.ReconstructionType != null) {
                    teethPerWorkType.AddToothInfoToothPair(mapping.ReconstructionType, tooth.ToothIdLocalized);
                }
            }

            // The groups come out in the order their type was first added, with each tooth listed
            // once.
            foreach (var workTypeName in teethPerWorkType.GetToothInfos()) {
                Console.WriteLine("Work type {0}: teeth {1}", workTypeName, string.Join(" ", teethPerWorkType.GetTeethForToothInfo(workTypeName)));
            }
        }
    }
}
