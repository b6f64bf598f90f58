// Stand-in for the host's library DentalConfig: serializers made once per type, and the
// translation of text keys.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Serialization;

namespace DentalConfig {
    public class ConfigBase {
        private static readonly ConcurrentDictionary<Type, XmlSerializer> _serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        public static XmlSerializer GetXmlSerializer(Type type) {
            return _serializers.GetOrAdd(type, t => new XmlSerializer(t));
        }

        public static Translation Translation { get; } = new Translation();
    }

    /// <summary>
    /// Holds no translation table: a key is given as itself, followed by its arguments.
    /// </summary>
    public class Translation {
        public string StringFormat(string key, params object[] args) {
            if (args == null || args.Length == 0) {
                return key;
            }

            return key + ": " + string.Join(", ", args.Select(a => Convert.ToString(a)));
        }
    }
}
