/*
 * Deserializes a prescription XML file into a project with restorations, margins, people, case
 * data and scan entries, then answers questions about its jaws and scan files. LoadProject records
 * the file path in ProjectFullName, which the scan checks use as the folder to look in. Init must
 * run before the tooth-based checks: it initializes each restoration and collects non-bridge teeth
 * into Teeth, while bridge teeth are reached through Bridges. Teeth stays null until Init runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using DentalConfig;

using log4net;

using exoScanManager;

namespace SylaNex.ThreeM.Model {
    [XmlRoot("prescription", Namespace = "http://www.3m.com/exo/schema/1")]
    public class ThreeMProject {
        [XmlAttribute("version")]
        public double Version {
            get;
            set;
        }

        [XmlElement("guid", Namespace = "")]
        public string ScannerId {
            get;
            set;
        }

        [XmlArray("restorations", Namespace = "")]
        [XmlArrayItem("restoration", Namespace = "")]
        public List<Restoration> Restorations {
            get;
            set;
        }

        [XmlArray("margins", Namespace = "")]
        [XmlArrayItem("margin", Namespace = "")]
        public List<Margin> Margins {
            get;
            set;
        }

        [XmlIgnore]
        public string ProjectId {
            // Built from the case data as the current culture's short date of CreationDate, then "
            // - ", then the case Id; it needs ProjectDef to be set.
            get { return string.Format("{0:d} - {1}", ProjectDef.CreationDate, ProjectDef.Id); }
        }

        [XmlElement("doctor", Namespace = "")]
        public Doctor Doctor {
            get;
            set;
        }

        [XmlElement("patient", Namespace = "")]
        public Patient Patient {
            get;
            set;
        }

        [XmlElement("case", Namespace = "")]
        public ProjectDef ProjectDef {
            get;
            set;
        }

        [XmlArray("scan-data", Namespace = "")]
        [XmlArrayItem("scan", Namespace = "")]
        public List<Scan> ScanList {
            get;
            set;
        }

        public string ProjectFullName {
            get;
            set;
        }

        /// <summary>
        /// Bridges and HasBridges read Restorations directly, so they need it to be non-null.
        /// </summary>
        public IEnumerable<Restoration> Bridges {
            get {
                return Restorations.Where(r => r.IsBridge);
            }
        }

        public bool HasBridges {
            get {
                return Restorations.Any(r => r.IsBridge);
            }
        }


        /// <summary>
        /// Tests scan file names by case-insensitive substring with the same keywords
        /// Helper.GetJawFromFileName uses; a jaw value other than Upper or Lower gives false.
        /// </summary>
        public bool ContainsScanForJaw(Jaws jaw) {
            string searchKeyword = null;

            switch (jaw) {
                case Jaws.Upper:
                    searchKeyword = "maxilla";
                    break;
                case Jaws.Lower:
                    searchKeyword = "mandible";
                    break;
                default:
                    return false;
            }

            if (ScanList == null || ScanList.Count == 0) {
                return false;
            }

            return ScanList.Any (si => !string.IsNullOrEmpty (si.FileName) && si.FileName.ToLowerInvariant ().Contains (searchKeyword));
        }
        /*--- Check if all files in ScanList exist ---*/
        public bool? IsScanDataComplete() {
            // Returns true for no scans, false at the first scan whose file is missing under the
            // project file's folder, and null when a path cannot be built, for example a scan with
            // no file name or a null ProjectFullName.
            if (ScanList == null || ScanList.Count == 0) {
                return true;
            }

            var dataFolder = String.Empty;
            try {
                dataFolder = Path.GetDirectoryName(ProjectFullName);
            }
            catch {
                return null;
            }

            foreach (var scan in ScanList) {

                var file = String.Empty;
                try {
                    file = Path.Combine(dataFolder, scan.FileName);
                }
                catch {
                    return null;
                }

                if (!File.Exists(file)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the non-bridge teeth gathered by Init and every bridge's teeth, pontics
        /// included. Null Teeth, or no teeth at all, counts as one jaw.
        /// </summary>
        public bool AllSameJaw() {
            // && binds tighter than ||, so a non-null empty Teeth still goes on to the check when
            // bridges exist.
            if (Teeth == null || Teeth.Count == 0 && !this.Bridges.Any()) {
                return true;
            }

            var list = new List<string>();
            foreach (var r in Teeth.Concat(this.Bridges.SelectMany(b => b.Teeth))) {
                list.Add(r.ToothId.ToString());
            }

            return ToothServices.AllToothInSameJaws(list);
        }

        public bool IsUpperOnly() {
            return OppositeJawOnly(Jaws.Lower);
        }

        public bool IsLowerOnly() {
            return OppositeJawOnly(Jaws.Upper);
        }

        /// <summary>
        /// check if jaw is the complete opposite of jaw2test
        /// e.g. if the restoration has only teeth in upper jaw, the method returns true with argument Jaw.Lower
        /// </summary>
        /// <param name="jaw2test"></param>
        /// <returns></returns>
        private bool OppositeJawOnly(Jaws jaw2test) {
            // Unlike AllSameJaw, a project with no teeth and no bridges yields false here, so
            // IsUpperOnly and IsLowerOnly are both false for it. Any tooth in jaw2test, pontics
            // included, ends the check with false.
            if (Teeth == null || Teeth.Count == 0 && !this.Bridges.Any()) {
                return false;
            }

            foreach (var tooth in Teeth) {
                if (ToothServices.GetJawForTooth(tooth.ToothId.ToString()) == jaw2test) {
                    return false;
                }
            }

            foreach (var tooth in this.Bridges.SelectMany(r => r.Teeth)) {
                if (ToothServices.GetJawForTooth(tooth.ToothId.ToString()) == jaw2test) {
                    return false;
                }
            }

            return true;
        }


        public void Init() {
            if (Restorations == null) {
                return;
            }

            // Teeth is rebuilt on each call, so running Init twice does not duplicate entries;
            // with no restorations list it is left unchanged.
            Teeth = new List<Tooth>();

            foreach (var reco in Restorations) {
                reco.Init();

                // Bridge teeth are kept out of Teeth; the jaw checks add them back through
                // Bridges.
                if (!reco.IsBridge) {
                    if (reco.Teeth != null) {
                        Teeth.AddRange(reco.Teeth);
                    }
                }
            }
        }

        [XmlIgnore]
        public List<Tooth> Teeth {
            get;
            set;
        }

        /// <summary>
        /// Checks only .ply entries; a name ending in "-" plus a suffix may also be met by a file
        /// without the suffix or with "-hs" instead. Example: "scan-11.ply" is found if the project
        /// folder has "scan-11.ply", "scan.ply" or "scan-hs.ply", while "scan-hs.ply" tries itself
        /// and "scan.ply". Returns false when there are no scans or any .ply entry has no candidate
        /// on disk.
        /// </summary>
        public bool IsScanDataAvail() {

            if (ScanList == null || ScanList.Count == 0) {
                return false;
            }

            // Forward slashes become backslashes so the Path calls split directories; only the
            // bare file name is then looked for, directly in the project folder.
            var plyFiles = from f in ScanList where !string.IsNullOrEmpty (f.FileName) && Path.GetExtension (f.FileName).Equals (".ply", StringComparison.InvariantCultureIgnoreCase) select f.FileName.Replace ("/", "\\");

            var projectFolder = Path.GetDirectoryName(ProjectFullName);

            foreach (var plyFile in plyFiles) {
                var testPlyNames = new List<string>();
                testPlyNames.Add(Path.GetFileName(plyFile));
                var fileNameNoExt = Path.GetFileNameWithoutExtension(plyFile);
                var extension = Path.GetExtension(plyFile);

                //find last "-" and extract teeth if available
                var pos = fileNameNoExt.IndexOf('-');
                if (pos != -1) {
                    var dashPosition = fileNameNoExt.LastIndexOf('-');
                    var fileNameHelper = fileNameNoExt.Substring(0, dashPosition);
                    var teethHelper = fileNameNoExt.Substring(dashPosition + 1);

                    testPlyNames.Add(fileNameHelper + extension);
                    if (!teethHelper.Equals("hs", StringComparison.InvariantCultureIgnoreCase)) {
                        testPlyNames.Add(fileNameHelper + "-hs" + extension);
                    }
                }

                var plyFileFound = false;
                foreach (var plyFileName in testPlyNames) {
                    var plyFilePath = Path.Combine(projectFolder, plyFileName);
                    if (File.Exists(plyFilePath)) {
                        plyFileFound = true;
                        break;
                    }
                }

                if (!plyFileFound) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The serializer comes from ConfigBase; Init is not called here, so Teeth stays null until
        /// the caller runs it.
        /// </summary>
        public static ThreeMProject LoadProject(string fileName) {
            var xmlser = ConfigBase.GetXmlSerializer(typeof(ThreeMProject));
            ThreeMProject project = null;
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                project = (ThreeMProject)xmlser.Deserialize(stream);
            }

            project.ProjectFullName = fileName;
            return project;
        }
    }
}
