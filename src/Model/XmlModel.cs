/*
 * Defines the XML shapes of a prescription (address, doctor, patient, case data, restorations,
 * margin points and scan entries) plus the in-memory Tooth built from them. Restoration.Init turns
 * the serialized tooth number lists into Tooth objects, adding pontics for bridges either from the
 * missing-teeth list or by filling the gap between the outermost abutments, and sorts them in
 * ToothServices' extended numbering. Pontic teeth carry MappingDB.PonticPlaceholder as their
 * restoration type, which Tooth.IsPontic and the import mapping lookup recognize. Tooth numbers
 * are shown through I18nProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using exoScanManager;
using DentalConfig;

namespace SylaNex.ThreeM.Model {

    public class Address {
        [XmlElement("name")]
        public string Name {
            get;
            set;
        }

        [XmlElement("address-1")]
        public string Address1 {
            get;
            set;
        }

        [XmlElement("address-2")]
        public string Address2 {
            get;
            set;
        }

        [XmlElement("city")]
        public string City {
            get;
            set;
        }

        [XmlElement("state")]
        public string State {
            get;
            set;
        }

        [XmlElement("zip")]
        public string Zip {
            get;
            set;
        }

        [XmlElement("country-code")]
        public string CountryCode {
            get;
            set;
        }

        [XmlElement("phone")]
        public string Phone {
            get;
            set;
        }

        [XmlElement("email")]
        public string Email {
            get;
            set;
        }

        /// <summary>
        /// Joins the non-empty parts with separator, which defaults to a newline when null; city,
        /// state and zip collapse into one part, e.g. City "A", State "B", Zip "C" give "A, B C",
        /// and City "A" with Zip "C" gives "A C". When every field is empty the result is "-".
        /// </summary>
        public string GetAsString(string separator) {
            if (separator == null) {
                separator = Environment.NewLine;
            }

            var additions = new List<string>();

            if (!string.IsNullOrEmpty(Name)) {
                additions.Add(Name);
            }

            if (!string.IsNullOrEmpty(Address1)) {
                additions.Add(Address1);
            }

            if (!string.IsNullOrEmpty(Address2)) {
                additions.Add(Address2);
            }

            var cityStateZip = "";
            if (!string.IsNullOrEmpty(City)) {
                cityStateZip += City;
            }

            if (!string.IsNullOrEmpty(State)) {
                cityStateZip += (string.IsNullOrEmpty(cityStateZip) ? "" : ", ") + State;
            }

            if (!string.IsNullOrEmpty(Zip)) {
                cityStateZip += (string.IsNullOrEmpty(cityStateZip) ? "" : " ") + Zip;
            }

            if (!string.IsNullOrEmpty(cityStateZip)) {
                additions.Add(cityStateZip);
            }

            if (!string.IsNullOrEmpty(CountryCode)) {
                additions.Add(CountryCode);
            }

            if (!string.IsNullOrEmpty(Phone)) {
                additions.Add(Phone);
            }

            if (!string.IsNullOrEmpty(Email)) {
                additions.Add(Email);
            }

            var str = string.Join(separator, additions.ToArray());

            if (string.IsNullOrEmpty(str)) {
                return "-";
            }

            return str;
        }
    }

    public class Doctor {
        [XmlAttribute("id")]
        public int Id {
            get;
            set;
        }

        [XmlElement("title")]
        public string Title {
            get;
            set;
        }

        [XmlElement("first-name")]
        public string FirstName {
            get;
            set;
        }

        [XmlElement("middle-name")]
        public string MiddleName {
            get;
            set;
        }

        [XmlElement("last-name")]
        public string LastName {
            get;
            set;
        }
    }

    public class Patient {
        [XmlAttribute("id")]
        public int Id {
            get;
            set;
        }

        [XmlElement("first-name")]
        public string FirstName {
            get;
            set;
        }

        [XmlElement("middle-name")]
        public string MiddleName {
            get;
            set;
        }

        [XmlElement("last-name")]
        public string LastName {
            get;
            set;
        }
    }

    public class ProjectDef {
        [XmlAttribute("id")]
        public int Id {
            get;
            set;
        }

        [XmlElement("case-date")]
        public DateTime CreationDate {
            get;
            set;
        }

        [XmlElement("date-requested")]
        public DateTime RequestedDate {
            get;
            set;
        }

        [XmlElement("rx-date")]
        public DateTime PrescriptionDate {
            get;
            set;
        }

        [XmlElement("billing")]
        public Address BillingAddress {
            get;
            set;
        }

        [XmlElement("shipping")]
        public Address ShippingAddress {
            get;
            set;
        }
    }

    /// <summary>
    /// One prescribed restoration; Teeth is filled only by Init, from ToothNumberList and, for
    /// bridges, from the pontic numbers.
    /// </summary>
    public class Restoration {
        [XmlAttribute("id")]
        public int Id {
            get;
            set;
        }

        [XmlElement("restoration-type")]
        public string RestorationType {
            get;
            set;
        }

        [XmlElement("subtype")]
        public string RestorationSubType {
            get;
            set;
        }

        /// <summary>
        /// Abutment or restored teeth as numbers; MissingToothNumberList names pontics explicitly
        /// and, when empty, GetPontics derives them.
        /// </summary>
        [XmlArray("teeth")]
        [XmlArrayItem("tooth")]
        public List<int> ToothNumberList {
            get;
            set;
        }

        [XmlArray("missing-teeth")]
        [XmlArrayItem("tooth")]
        public List<int> MissingToothNumberList {
            get;
            set;
        }

        [XmlElement("notes")]
        public string Notes {
            get;
            set;
        }

        [XmlElement("material")]
        public string Material {
            get;
            set;
        }

        [XmlElement("shade")]
        public string Shade {
            get;
            set;
        }

        [XmlIgnore]
        public bool IsBridge {
            // Case-insensitive, so "Bridge" and "BRIDGE" also mark a bridge.
            get { return "bridge".Equals(RestorationType, StringComparison.InvariantCultureIgnoreCase); }
        }

        /// <summary>
        /// Returns a new object on each call, with BlockSize left null.
        /// </summary>
        public threeM.Material GetMaterial() {
            return new threeM.Material() {
                Name = Material,
                Shade = Shade
            };
        }

        private List<Tooth> _teeth;

        [XmlIgnore]
        public List<Tooth> Teeth {
            get { return _teeth; }
        }

        /// <summary>
        /// Null unless this is an initialized bridge with teeth; otherwise one tooth's display
        /// number, or the first and last teeth after Init's sort joined by a dash.
        /// </summary>
        public string BridgeIdLocalized {
            get {
                if (_teeth == null) {
                    return null;
                }

                if (!IsBridge) {
                    return null;
                }

                if (!_teeth.Any()) {
                    return null;
                }

                if (_teeth.Count == 1) {
                    return _teeth[0].ToothIdLocalized;
                }
                else {
                    return string.Format("{0}-{1}", Teeth.First().ToothIdLocalized, Teeth.Last().ToothIdLocalized);
                }
            }
        }

        public bool ContainsTooth(string toothId) {
            if (_teeth == null) {
                return false;
            }

            // Compares the tooth number's decimal text, so 11 matches "11" but not "011" or " 11".
            return _teeth.Any(t => t.ToothId.ToString() == toothId);
        }

        public void Init() {
            // The list is replaced on each call, so repeating Init does not duplicate teeth. It
            // expects ToothNumberList to be set, and every tooth shares the single material
            // object, so changing one tooth's Material properties changes them for all teeth of
            // this restoration.
            _teeth = new List<Tooth>();

            // store general material properties for all teeth
            var material = GetMaterial();

            // supporting abutments
            foreach (var tn in ToothNumberList) {
                var t = new Tooth();
                t.ToothId = tn;
                t.RestorationType = RestorationType;
                t.Material = material;
                _teeth.Add(t);
            }
            // add pontics
            foreach (var tn in GetPontics()) {
                var t = new Tooth();
                t.ToothId = tn;
                // The placeholder restoration type is what marks a pontic; abutments keep this
                // restoration's own type, such as "bridge".
                t.RestorationType = Mappings.MappingDB.PonticPlaceholder;
                t.Material = material;
                _teeth.Add(t);
            }

            // Sorting by extended number puts abutments and pontics into one sequence, which
            // BridgeIdLocalized relies on to take the first and last tooth.
            _teeth.Sort((t1, t2) => ToothServices.TOOTH_NUMBER_TO_EXTENDED(t1.ToothId).CompareTo(ToothServices.TOOTH_NUMBER_TO_EXTENDED(t2.ToothId)));
        }

        /// <summary>
        /// Returns an empty list for non-bridges. A bridge needs at least one tooth number, since
        /// First and Last need one.
        /// </summary>
        internal IEnumerable<int> GetPontics() {
            if (IsBridge) {
                var nsExtended = from tn in ToothNumberList select ToothServices.TOOTH_NUMBER_TO_EXTENDED(tn);
                var orderedNsExtended = from tn in nsExtended orderby tn select tn;
                var minTooth = orderedNsExtended.First();
                var maxTooth = orderedNsExtended.Last();

                // An explicit, non-empty missing-teeth list is returned as is, unsorted and
                // unchecked against the abutments.
                IEnumerable<int> l = MissingToothNumberList;
                if (l == null || !l.Any()) {
                    // Range(min, max - min) covers min up to max minus one in extended numbering;
                    // each value is converted back and the abutments removed. Example: abutments
                    // at extended 5 and 8 give 5, 6, 7, and removing the abutment at 5 leaves the
                    // teeth at 6 and 7; 8 is an abutment, so leaving it out of the range loses
                    // nothing.
                    l = Enumerable.Range(minTooth, maxTooth - minTooth)
                        .Select(tn => ToothServices.TOOTH_NUMBER_FROM_EXTENDED(tn))
                        .Except(ToothNumberList);
                }

                return l;
            }
            else {
                return new List<int>();
            }
        }
    }

    public class Margin {
        [XmlAttribute("tooth")]
        public int Tooth {
            get;
            set;
        }

        [XmlElement("point")]
        public List<Point3> Points {
            get;
            set;
        }

        public string ToothIdLocalized { 
            get{ return I18nProvider.GetToothNumberForDisplay(this.Tooth); }
        }
    }

    /// <summary>
    /// A value type, so copies of a point are independent.
    /// </summary>
    public struct Point3 {
        [XmlAttribute("x")]
        public double X {
            get;
            set;
        }

        [XmlAttribute("y")]
        public double Y {
            get;
            set;
        }

        [XmlAttribute("z")]
        public double Z {
            get;
            set;
        }
    }

    public class Tooth {
        public int ToothId {
            get;
            set;
        }

        public string RestorationType {
            get;
            set;
        }

        public threeM.Material Material {
            get;
            set;
        }

        /// <summary>
        /// True for teeth that Restoration.Init created as pontics, or any tooth whose
        /// RestorationType is set to the placeholder.
        /// </summary>
        public bool IsPontic {
            get { return this.RestorationType == Mappings.MappingDB.PonticPlaceholder; }
        }

        public string ToothIdLocalized {
            get { return I18nProvider.GetToothNumberForDisplay(this.ToothId); }
        }
    }

    public class Scan {
        [XmlAttribute("id")]
        public string Id {
            get;
            set;
        }

        /// <summary>
        /// Text of the scanfile element; it may hold forward slashes, which IsScanDataAvail turns
        /// into backslashes before taking the file name.
        /// </summary>
        [XmlElement("scanfile")]
        public string FileName {
            get;
	        set;
        } 
    }
}
