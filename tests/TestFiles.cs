/*
 * Gives tests a private temporary folder and XML text for prescriptions. Write puts a file into
 * the folder and returns its full path. The two static builders compose a prescription with fixed
 * case, doctor, patient, shipping and margin data around the restorations and scan files a test
 * passes in.
 */
using System;
using System.IO;
using System.Linq;

namespace SylaNex.ThreeM.Tests {
    /// <summary>
    /// Writes the scanner's files into a fresh folder. Its name is lower case, as the watcher
    /// factory lower-cases the folders it is given.
    /// </summary>
    class TestFiles {
        /// <summary>
        /// Each instance gets a new GUID. Tests never share a folder, so files written by one test
        /// cannot satisfy another.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "threem-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Passing false leaves the folder absent, so a test can check that the watcher factory
        /// creates it.
        /// </summary>
        public TestFiles(bool create = true) {
            if (create) {
                Directory.CreateDirectory(Dir);
            }
        }

        /// <summary>
        /// Empty content is enough for tests that only need a file to exist. Writing the same name
        /// again overwrites it.
        /// </summary>
        public string Write(string name, string content = "") {
            var path = Path.Combine(Dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// The missing-teeth element is emitted only when missing is given. Material and shade are
        /// always emitted, empty by default.
        /// </summary>
        public static string Restoration(int id, string type, int[] teeth, int[] missing = null, string material = "", string shade = "") {
            Func<int[], string> toothList = ts => string.Concat(ts.Select(t => "<tooth>" + t + "</tooth>"));
            return "<restoration id=\"" + id + "\"><restoration-type>" + type + "</restoration-type>"
                + "<teeth>" + toothList(teeth) + "</teeth>"
                + (missing == null ? "" : "<missing-teeth>" + toothList(missing) + "</missing-teeth>")
                + "<material>" + material + "</material><shade>" + shade + "</shade></restoration>";
        }

        /// <summary>
        /// Tests rely on these fixed values: the case date and id form ProjectId, the shipping
        /// parts form the address string, and the one margin on tooth 14 has two points. Scan
        /// entries are numbered from 0.
        /// </summary>
        public static string Prescription(string restorations, params string[] scanFiles) {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<p:prescription xmlns:p=\"http://www.3m.com/exo/schema/1\" version=\"2.1\"><guid>9f1c</guid>"
                + "<case id=\"4711\"><case-date>2026-12-01T09:30:00</case-date><rx-date>2026-11-30T00:00:00</rx-date>"
                + "<shipping><name>Smile Dental</name><address-1>Main Street 5</address-1><city>Springfield</city>"
                + "<state>IL</state><zip>62701</zip></shipping></case>"
                + "<doctor id=\"7\"><first-name>Ann</first-name><last-name>Bell</last-name></doctor>"
                + "<patient id=\"8\"><first-name>Tom</first-name><last-name>Kerr</last-name></patient>"
                + "<restorations>" + restorations + "</restorations>"
                + "<margins><margin tooth=\"14\"><point x=\"1.5\" y=\"2\" z=\"-3\"/><point x=\"1.6\" y=\"2.1\" z=\"-3\"/></margin></margins>"
                + "<scan-data>" + string.Concat(scanFiles.Select((f, i) => "<scan id=\"" + i + "\"><scanfile>" + f + "</scanfile></scan>")) + "</scan-data>"
                + "</p:prescription>";
        }
    }
}
