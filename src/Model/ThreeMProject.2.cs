using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using DentalConfig;
using SylaNex.AdminDataClasses;
using WPFToothSelectionControlv2.Utils.ToothNumbering;

namespace SylaNex.ThreeM.Model {

  /// <summary>
  /// The root is in the scanner namespace while child elements are declared with an empty
  /// namespace, so both must stay as they are for the file to deserialize.
  /// </summary>
  [XmlRoot("prescription", Namespace = "http://www.3m.com/exo/schema/1")]
  public class ThreeMProject {

    [XmlAttribute("version")]
    public double Version { get; set; }

    [XmlElement("guid", Namespace = "")]
    public string ScannerId { get; set; }

    [XmlArray("restorations", Namespace = ""), XmlArrayItem("restoration", Namespace = "")]
    public List<Restoration> Restorations { get; set; } //of type restoration

    [XmlArray("margins", Namespace = ""), XmlArrayItem("margin", Namespace = "")]
    public List<Margin> Margins { get; set; }

    /// <summary>
    /// Throws if the case element was missing, since ProjectDef is then null.
    /// </summary>
    [XmlIgnore]
    public string ProjectId => string.Format("{0:d} - {1}", ProjectDef.CreationDate, ProjectDef.Id);

    [XmlElement("doctor", Namespace = "")]
    public Doctor Doctor { get; set; }

    [XmlElement("patient", Namespace = "")]
    public Patient Patient { get; set; }

    [XmlElement("case", Namespace = "")]
    public ProjectDef ProjectDef { get; set; }

    [XmlArray("scan-data", Namespace = ""), XmlArrayItem("scan", Namespace = "")]
    public List<Scan> ScanList { get; set; }

    public string ProjectFullName { get; set; }

    /// <summary>
    /// Both bridge members throw if Restorations is null; Init does not create the list.
    /// </summary>
    public IEnumerable<Restoration> Bridges => Restorations.Where(r => r.IsBridge);

    public bool HasBridges => Restorations.Any(r => r.IsBridge);

    public bool ContainsScanForJaw(Jaws jaw) {
      string searchKeyword = null;
      switch (jaw) {
      case Jaws.Upper:
        searchKeyword = "maxilla";
        break;
      case Jaws.Lower:
        searchKeyword = "mandible";
        break;
      default:
        return false;
      }
      if (ScanList == null || ScanList.Count == 0) {
        return false;
      }
      // Matching uses the same keywords as Helper.GetJawFromFileName; null or empty file names are
      // ignored.
      return ScanList.Any(si => !string.IsNullOrEmpty(si.FileName) && si.FileName.ToLowerInvariant().Contains(searchKeyword));
    }

    /// <summary>
    /// true/false if all scan files are/aren't avail (true if no scans are defined in the projectfile); null if a scan path can't be built
    /// </summary>
    /// <returns></returns>
    public bool? IsScanDataComplete() {
      if (ScanList == null || ScanList.Count == 0) {
        return true;
      }
      string projectFolder = null;
      try {
        projectFolder = Path.GetDirectoryName(ProjectFullName);
      }
      catch {
        return null;
      }
      foreach (Scan scanInfo in ScanList) {
        string filePath = null;
        try {
          filePath = Path.Combine(projectFolder, scanInfo.FileName);
        }
        catch {
          return null;
        }
        if (!File.Exists(filePath)) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// check if all teeth/bridges are in the same jaw
    /// </summary>
    /// <returns></returns>
    public bool AllSameJaw() {
      if (Teeth == null || Teeth.Count == 0) {
        return true;
      }
      List<string> toothList = new List<string>();
      foreach (var tooth in Teeth) {
        toothList.Add(tooth.ToothId + "");
      }
      if (ToothNumberingUtil.AllToothInSameJaws(toothList)) {
        return true;
      }
      return false;
    }

    public bool IsUpperOnly() {
      return OppositeJawOnly(Jaws.Lower);
    }

    public bool IsLowerOnly() {
      return OppositeJawOnly(Jaws.Upper);
    }

    /// <summary>
    /// True when no tooth of jaw2test occurs among plain or bridge teeth. A project with neither is
    /// not counted as single-jaw.
    /// </summary>
    private bool OppositeJawOnly(Jaws jaw2test) {
      // With Teeth null, Bridges is never evaluated; with Teeth empty and Restorations null,
      // Bridges throws.
      if (Teeth == null || (Teeth.Count == 0 && !Bridges.Any())) {
        return false;
      }
      foreach (var tooth in Teeth) {
        if (ToothNumberingUtil.GetJawForTooth("" + tooth.ToothId) == jaw2test) {
          return false;
        }
      }
      foreach (var tooth in Bridges.SelectMany(r => r.Teeth)) {
        if (ToothNumberingUtil.GetJawForTooth("" + tooth.ToothId) == jaw2test) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Must run after loading and before the jaw checks; bridges are kept out of Teeth and reached
    /// through Bridges.
    /// </summary>
    public void Init() {
      if (Restorations == null) {
        return;
      }
      Teeth = new List<Tooth>();
      foreach (var reco in Restorations) {
        reco.Init();
        if ((!reco.IsBridge) && (reco.Teeth != null)) {
          Teeth.AddRange(reco.Teeth);
        }
      }
    }

    //a collection of all loaded teeth in restorations that are not bridges
    [XmlIgnore]
    public List<Tooth> Teeth { get; set; }



    /// <summary>
    /// Unlike IsScanDataComplete, only .ply scans are checked, an empty list gives false, and each
    /// scan may match one of several name variants.
    /// </summary>
    public bool IsScanDataAvail() {
      if (ScanList == null || ScanList.Count == 0) {
        return false;
      }


      IEnumerable<string> scanfiles =
        ScanList.Where(f => !string.IsNullOrEmpty(f.FileName) && Path.GetExtension(f.FileName).Equals(".ply", StringComparison.InvariantCultureIgnoreCase))
          .Select(f => f.FileName.Replace("/", "\\")); //make sure to use the right separator char
      // Throws if ProjectFullName is null or invalid instead of returning null.
      string projectFolder = Path.GetDirectoryName(ProjectFullName);
      foreach (string scanfile in scanfiles) {
        var possibleFiles = new List<string>();
        //add actual file name
        possibleFiles.Add(Path.GetFileName(scanfile));

        //can be: xxx-hs.ply or xxx.ply
        string scanFileName = Path.GetFileNameWithoutExtension(scanfile);
        string scanFileExt = Path.GetExtension(scanfile);

        // The part after the last '-' is taken as a suffix. For "maxilla-hs" the tries are
        // "maxilla-hs.ply" and "maxilla.ply"; for "upper-jaw" they are "upper-jaw.ply",
        // "upper.ply" and "upper-hs.ply".
        if (scanFileName.IndexOf("-") != -1) {
          // it is used to point the full path to chair mating file in project path for those without
          // the "-hs" in file name. For example:
          // before: "smart-scan_identifier_2020-03-20-16-49-14-477\2020-03-21\12\maxilla-hs.ply"
          // after that: "smart-scan_identifier_2020-03-20-16-49-14-477\2020-03-21\12\maxilla.ply"
          int seperatorPos = scanFileName.LastIndexOf("-");
          string scanFileNameWithoutHs = scanFileName.Substring(0, seperatorPos);
          string scanFileNameWithHs = scanFileName.Substring(seperatorPos + 1);
          possibleFiles.Add(scanFileNameWithoutHs + scanFileExt);
          if (!scanFileNameWithHs.Equals("hs", StringComparison.InvariantCultureIgnoreCase)) {
            possibleFiles.Add(Path.Combine(scanFileNameWithoutHs + "-hs" + scanFileExt));
          }
        }

        // One existing variant is enough for a scan; a single scan with no variant makes the whole
        // result false.
        bool foundOnce = false;
        foreach (string filename in possibleFiles) {
          string filePath = Path.Combine(projectFolder, filename);
          if (File.Exists(filePath)) {
            foundOnce = true;
            break;
          }
        }
        if (!foundOnce) {
          return false;
        }
      }
      return true;
    }


    /// <summary>
    /// Sets ProjectFullName, which the scan checks rely on; Init is not called here. The file
    /// stream is not disposed, so the file stays open until finalization.
    /// </summary>
    public static ThreeMProject LoadProject(string fileName) {
      var xmlSerializer = ConfigBase.GetXmlSerializer(typeof(ThreeMProject));
      ThreeMProject project = null;
      try {
        project = (ThreeMProject)xmlSerializer.Deserialize(new FileStream(fileName, FileMode.Open, FileAccess.Read));
      }
      catch (Exception ex) {
        throw ex;
      }
      project.ProjectFullName = fileName;
      return project;
    }

  }





  public class Address {
    [XmlElement("name")]
    public string Name { get; set; }
    [XmlElement("address-1")]
    public string Address1 { get; set; }
    [XmlElement("address-2")]
    public string Address2 { get; set; }
    [XmlElement("city")]
    public string City { get; set; }
    [XmlElement("state")]
    public string State { get; set; }
    [XmlElement("zip")]
    public string Zip { get; set; }
    [XmlElement("country-code")]
    public string CountryCode { get; set; }
    [XmlElement("phone")]
    public string Phone { get; set; }
    [XmlElement("email")]
    public string Email { get; set; }

    /// <summary>
    /// A null separator means newline. City, state and zip are joined as "City, State Zip"; if no
    /// field is set the result is "-".
    /// </summary>
    public string GetAsString(string separator) {
      if (separator == null) {
        separator = Environment.NewLine;
      }
      string result = "";
      var items = new List<string>();
      if (!string.IsNullOrEmpty(Name)) {
        items.Add(Name);
      }
      if (!string.IsNullOrEmpty(Address1)) {
        items.Add(Address1);
      }
      if (!string.IsNullOrEmpty(Address2)) {
        items.Add(Address2);
      }
      string city2States = "";
      if (!string.IsNullOrEmpty(City)) {
        city2States += City;
      }
      if (!string.IsNullOrEmpty(State)) {
        city2States += (string.IsNullOrEmpty(city2States) ? "" : ", ") + State;
      }
      if (!string.IsNullOrEmpty(Zip)) {
        city2States += (string.IsNullOrEmpty(city2States) ? "" : " ") + Zip;
      }
      if (!string.IsNullOrEmpty(city2States)) {
        items.Add(city2States);
      }
      if (!string.IsNullOrEmpty(CountryCode)) {
        items.Add(CountryCode);
      }
      if (!string.IsNullOrEmpty(Phone)) {
        items.Add(Phone);
      }
      if (!string.IsNullOrEmpty(Email)) {
        items.Add(Email);
      }
      result = string.Join(separator, items.ToArray());
      return string.IsNullOrEmpty(result) ? "-" : result;
    }

  }

  public class Doctor {
    [XmlAttribute("id")]
    public int Id { get; set; }
    [XmlElement("title")]
    public string Title { get; set; }
    [XmlElement("first-name")]
    public string FirstName { get; set; }
    [XmlElement("middle-name")]
    public string MiddleName { get; set; }
    [XmlElement("last-name")]
    public string LastName { get; set; }
  }

  public class Patient {
    [XmlAttribute("id")]
    public int Id { get; set; }
    [XmlElement("first-name")]
    public string FirstName { get; set; }
    [XmlElement("middle-name")]
    public string MiddleName { get; set; }
    [XmlElement("last-name")]
    public string LastName { get; set; }
  }

  public class ProjectDef {

    [XmlAttribute("id")]
    public int Id { get; set; }
    [XmlElement("case-date")]
    public DateTime CreationDate { get; set; }
    [XmlElement("date-requested")]
    public DateTime RequestedDate { get; set; }
    [XmlElement("rx-date")]
    public DateTime PrescriptionDate { get; set; }
    [XmlElement("billing")]
    public Address BillingAddress { get; set; }
    [XmlElement("shipping")]
    public Address ShippingAddress { get; set; }
  }
}
