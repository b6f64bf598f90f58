// Stand-in for the host's library DentalConfig: tooth numbers as the lab shows them.
namespace DentalConfig {
    public static class I18nProvider {
        /// <summary>
        /// The lab shows FDI numbers, the numbering of the scanner's files.
        /// </summary>
        public static string GetToothNumberForDisplay(int toothNumber) {
            return toothNumber.ToString();
        }
    }
}
