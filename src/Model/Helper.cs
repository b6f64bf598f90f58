/*
 * Derives the jaw from a file's name without its directory or extension, by case-insensitive
 * substring: "maxilla" gives Upper, else "mandible" gives Lower, else null. A null or empty name,
 * or one the path call rejects, also gives null.
 */
using System.IO;
using exoScanManager;

namespace SylaNex.ThreeM.Model {
    class Helper {
        public static Jaws? GetJawFromFileName(string fileName) {
            if (string.IsNullOrEmpty(fileName)) {
                return null;
            }

            string filenameNoExt = null;
            try {
                filenameNoExt = Path.GetFileNameWithoutExtension(fileName);
            }
            catch {
                return null;
            }

            if (filenameNoExt.ToLowerInvariant().Contains("maxilla")) {
                return Jaws.Upper;
            }
            else if (filenameNoExt.ToLowerInvariant().Contains("mandible")) {
                return Jaws.Lower;
            }
            else {
                return null;
            }
        }
    }
}
