using System;

namespace SylaNex.ThreeM
{
    /// <summary>
    /// Exception thrown when scan and treatment data are in incompatible formats
    /// </summary>
    public class _3MImportScanDataFormatDetectionError : _3MImportException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public _3MImportScanDataFormatDetectionError() { }
    }
}
