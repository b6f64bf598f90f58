using System.Xml.Serialization;
using SylaNex.ThreeM.Model.threeM;
using SylaNex.ThreeM.Model.Mappings;
using DentalConfig;

namespace SylaNex.ThreeM.Model
{
    /// <summary>
    /// One tooth position, either restored or a pontic filling a bridge gap.
    /// </summary>
    public class Tooth
    {
        public int ToothId { get; set; }
        public string RestorationType { get; set; }
        public threeM.Material Material { get; set; }

        public bool IsPontic
        {
            // A tooth is a pontic only when its type equals the placeholder exactly.
            get { return RestorationType == MappingDB.PonticPlaceholder; }
        }

        public string ToothIdLocalized
        {
            get { return I18nProvider.GetToothNumberForDisplay(ToothId); }
        }
    }
}
