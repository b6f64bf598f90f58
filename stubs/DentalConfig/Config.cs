// Stand-in for the host's library DentalConfig: the application settings, read from the file
// ApplicationSettings.xml beside the program, and the scan import modes.
using System;
using System.Collections.Generic;
using System.IO;

namespace DentalConfig {
    public static class Config {
        private static readonly Lazy<ApplicationSettings> _applicationSettings = new Lazy<ApplicationSettings>(() => {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationSettings.xml");
            using (var stream = File.OpenRead(path)) {
                return (ApplicationSettings)ConfigBase.GetXmlSerializer(typeof(ApplicationSettings)).Deserialize(stream);
            }
        });

        public static ApplicationSettings ApplicationSettings {
            get { return _applicationSettings.Value; }
        }
    }

    public class ApplicationSettings {
        /// <summary>
        /// File extensions, with their dot, that the direct import mode takes.
        /// </summary>
        public List<string> ScanImport02DirectModeExtensions { get; set; }
    }

    /// <summary>
    /// Single-bit values: a watcher serves exactly one mode.
    /// </summary>
    [Flags]
    public enum ScanImport02ImportMode {
        DirectProjectImport = 1,
        ComposedProjectImport = 2
    }
}
