/*
 * Defines routed UI commands that views can bind buttons and menu items to, each created once with
 * this class as owner so that command bindings elsewhere match these exact instances.
 */
using System.Windows.Input;

namespace SylaNex.ThreeM {

  public static class ScanImport02Commands {
    public static RoutedUICommand OpenDentalProject = new RoutedUICommand("OpenProject", "OpenProject", typeof(ScanImport02Commands));
    public static RoutedUICommand RemoveProject = new RoutedUICommand("RemoveProject", "RemoveProject",
      typeof(ScanImport02Commands));
    public static RoutedUICommand OverrideProject = new RoutedUICommand("OverrideProject",
      "OverrideProject",
      typeof(ScanImport02Commands));
    public static RoutedUICommand KeepProject = new RoutedUICommand("KeepProject", "KeepProject",
      typeof(ScanImport02Commands));
    /// <summary>
    /// The field name differs from the command's name and text, "EnrichPracticeData", so anything
    /// matching on the name must use that string.
    /// </summary>
    public static RoutedUICommand ResolveConflict = new RoutedUICommand("EnrichPracticeData",
      "EnrichPracticeData", typeof(ScanImport02Commands));
    public static RoutedUICommand OpenDentalProjectInExplorer = new RoutedUICommand("OpenInExplorer",
      "OpenInExplorer", typeof(ScanImport02Commands));
    /// <summary>
    /// Its name and text differ from the field name; "OpenInExplorerSourceDir" is what command
    /// lookups see.
    /// </summary>
    public static RoutedUICommand OpenOriginProjectInExplorer = new RoutedUICommand("OpenInExplorerSourceDir",
      "OpenInExplorerSourceDir", typeof(ScanImport02Commands));

    public static RoutedUICommand ShowChanges = new RoutedUICommand("ShowChanges",
      "ShowChanges", typeof(ScanImport02Commands));
  }
}
