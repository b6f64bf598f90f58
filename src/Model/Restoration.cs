using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SylaNex.ThreeM.Model.threeM;
using exoScanManager;
using SylaNex.ThreeM.Model.Mappings;

namespace SylaNex.ThreeM.Model
{
    /// <summary>
    /// One restoration from the scanner's case XML; Init must run before Teeth, BridgeIdLocalized
    /// or ContainsTooth give anything but null or false.
    /// </summary>
    public class Restoration
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlElement("restoration-type")]
        public string RestorationType { get; set; }
        [XmlElement("subtype")]
        public string RestorationSubType { get; set; }
        [XmlArray("teeth")]
        [XmlArrayItem("tooth")]
        public List<int> ToothNumberList { get; set; }
        [XmlArray("missing-teeth")]
        [XmlArrayItem("tooth")]
        public List<int> MissingToothNumberList { get; set; }
        [XmlElement("notes")]
        public string Notes { get; set; }
        [XmlElement("material")]
        public string Material { get; set; }
        [XmlElement("shade")]
        public string Shade { get; set; }

        [XmlIgnore]
        private List<Tooth> _teeth;

        [XmlIgnore]
        public bool IsBridge
        {
            // Case-insensitive match, so "Bridge" and "BRIDGE" also count; a null RestorationType
            // is not a bridge.
            get { return "bridge".Equals(RestorationType, StringComparison.InvariantCultureIgnoreCase); }
        }

        /// <summary>
        /// Builds a fresh Material on each call; BlockSize stays unset because the XML carries no
        /// such element.
        /// </summary>
        public threeM.Material GetMaterial()
        {
            return new threeM.Material
            {
                Name = this.Material,
                Shade = this.Shade,
            };
        }

        [XmlIgnore]
        public List<Tooth> Teeth { get { return _teeth; } }

        public string BridgeIdLocalized {
            get
            {
                // Null before Init, for non-bridges and for a bridge with no teeth.
                if (_teeth == null || !IsBridge || !_teeth.Any()) 
                    return null;

                // Teeth are sorted by Init, so this reads as a span from first to last tooth, or a
                // single tooth when only one.
                return _teeth.Count() == 1 ? _teeth[0].ToothIdLocalized : $"{Teeth.First().ToothIdLocalized}-{Teeth.Last().ToothIdLocalized}";
            }
        }

        public bool ContainsTooth(string toothId)
        {
            // Compares the number as text, so the caller's id must be formatted the way
            // int.ToString formats it.
            return _teeth != null && _teeth.Any(t => t.ToothId.ToString() == toothId);
        }

        /// <summary>
        /// Rebuilds the tooth list from scratch, so calling it again drops any earlier Teeth
        /// contents.
        /// </summary>
        public void Init()
        {
            _teeth = new List<Tooth>();

            var restorationMaterial = GetMaterial();
            // ToothNumberList must not be null here.
            var teethIdList = new List<int>(this.ToothNumberList);            
            foreach (var tid in this.ToothNumberList)
            {
                var tooth = new Tooth();
                tooth.ToothId = tid;
                tooth.RestorationType = this.RestorationType;
                tooth.Material = restorationMaterial;
                _teeth.Add(tooth);
            }

            // Pontics share the restoration material but are marked with the pontic placeholder
            // type so Tooth.IsPontic picks them up.
            foreach (var pid in GetPontics())
            {
                var tooth = new Tooth();
                tooth.ToothId = pid;
                tooth.RestorationType = MappingDB.PonticPlaceholder;
                tooth.Material = restorationMaterial;
                _teeth.Add(tooth);
            }

            //sort list by teeth order
            _teeth.Sort((t1, t2) => (ToothServices.TOOTH_NUMBER_TO_EXTENDED(t1.ToothId).CompareTo(ToothServices.TOOTH_NUMBER_TO_EXTENDED(t2.ToothId))));
        }

        /// <summary>
        /// For a bridge, returns the explicit missing-teeth list when one is given, otherwise every
        /// position strictly inside the span that is not a listed tooth.
        /// </summary>
        internal IEnumerable<int> GetPontics()
        {
            //missing teeth for bridge are pontics
            //for straight lines only. no teeth like 3,8 bridge between

            if (this.IsBridge)
            {
                // Sorting in the extended numbering gives the real order along the arch; First
                // throws if a bridge lists no teeth.
                var idList = ToothNumberList.Select(tn => ToothServices.TOOTH_NUMBER_TO_EXTENDED(tn)).OrderBy(tn=>tn);
                var firstId = idList.First();
                var lastId = idList.Last();

                // Range(first, last - first) starts at first and stops before last, e.g. first 10,
                // last 13 gives 10, 11, 12; listed teeth are then removed, leaving 11 and 12 as
                // pontics.
                var missingTeethExtList = (this.MissingToothNumberList != null && this.MissingToothNumberList.Any()) ? this.MissingToothNumberList : Enumerable.Range(firstId, lastId - firstId).Select(tn => ToothServices.TOOTH_NUMBER_FROM_EXTENDED(tn)).Except(ToothNumberList);
                return missingTeethExtList;
            }
            return new List<int>();
        }
    }
}
