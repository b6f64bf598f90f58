using System.Xml.Serialization;

namespace SylaNex.ThreeM.Model.threeM
{
    public class Material
    {
        /// <summary>
        /// Shared instance; changing its properties affects every user of Empty.
        /// </summary>
        public static readonly Material Empty = new Material();

        public string Name { get; set; }

        public string BlockSize { get; set; }

        public string Shade { get; set; }
    }
}
