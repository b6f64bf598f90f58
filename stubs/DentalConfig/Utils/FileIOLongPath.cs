// Stand-in for the host's library DentalConfig.Utils.FileUtil: Windows long-path markers.
namespace DentalConfig.Utils.FileUtil {
    public static class FileIOLongPath {
        private const string UncMarker = @"\\?\UNC\";
        private const string LongPathMarker = @"\\?\";

        /// <summary>
        /// Drops a leading long-path marker: "\\?\C:\a" gives "C:\a", "\\?\UNC\srv\a" gives "\\srv\a".
        /// </summary>
        public static string RemoveUNCMarker(string path) {
            if (path.StartsWith(UncMarker, System.StringComparison.Ordinal)) {
                return @"\\" + path.Substring(UncMarker.Length);
            }

            if (path.StartsWith(LongPathMarker, System.StringComparison.Ordinal)) {
                return path.Substring(LongPathMarker.Length);
            }

            return path;
        }
    }
}
