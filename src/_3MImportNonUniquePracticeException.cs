/*
 * Import exception carrying a practice name and an imported id, both fixed at construction. It
 * calls the parameterless base constructor, so Message stays the default.
 */
using SylaNex.Import.Common;

namespace SylaNex.ThreeM
{
    public class _3MImportNonUniquePracticeException : _3MImportException
    {
        public string PracticeName { get; private set; }

        public string ImportedId { get; private set; }

        public _3MImportNonUniquePracticeException(string practiceName, string importedId)
        {
            this.PracticeName = practiceName;
            this.ImportedId = importedId;
        }
    }
}
