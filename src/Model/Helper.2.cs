using System.IO;
using WPFToothSelectionControlv2.Utils.ToothNumbering;

namespace SylaNex.ThreeM.Model {
  class Helper {
    /// <summary>
    /// Returns Upper for names containing "maxilla", Lower for "mandible", case-insensitive; null
    /// for empty input, invalid paths or neither keyword. "maxilla" is checked first, so a name
    /// containing both gives Upper.
    /// </summary>
    public static Jaws? GetJawFromFileName(string fileName) {
      if (string.IsNullOrEmpty(fileName)) {
        return null;
      }
      string maxillaKeyWord = "maxilla", mandibleKeyWord = "mandible";
      string fileNameWithoutExt = null;

      try {
        fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
      }
      catch {
        return null;
      }
      if (fileNameWithoutExt.ToLowerInvariant().Contains(maxillaKeyWord)) {
        return Jaws.Upper;
      }
      if (fileNameWithoutExt.ToLowerInvariant().Contains(mandibleKeyWord)) {
        return Jaws.Lower;
      }
      return null;
    }
  }
}
