namespace SylaNex.ThreeM.Model.Mappings {
  /// <summary>
  /// Work type names used for bridge abutments (stump) and pontics when the scanner reports a
  /// "bridge" restoration.
  /// </summary>
  public class BridgeSettings {
    public string StumpReconstruction { get; set; }
    public string PonticReconstruction { get; set; }
  }
}
