/*
 * Watches a directory for newly created files and reports the accepted ones through an event. The
 * abstract base owns a FileSystemWatcher that is created lazily by Watch and posts each Created
 * notification to the WPF dispatcher before handing the path to the subclass's EnqueueProject. The
 * direct subclass watches only top-level files, keeps those whose extension is in the configured
 * list, and raises the arrival event for them. Import3MProjects starts the watcher and also
 * reports files that were already present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DentalConfig;
using DentalConfig.Utils.FileUtil;
using SylaNex.ThreeM.Model;

namespace SylaNex.ThreeM {
  public abstract class A3MSystemWatcher {

    private static readonly log4net.ILog _log =
      log4net.LogManager.GetLogger("ScanImport02");

    /// <summary>
    /// Handlers run on whatever thread called EnqueueProject: the dispatcher thread for watcher
    /// notifications, the caller's thread for the initial scan in Import3MProjects.
    /// </summary>
    public event EventHandler<_3MProjectArrivedEventArgs> _3MProjectArrived;


    protected string _baseWatchDir;
    protected string _watchFilter;
    protected bool _watchSubdirs;
    FileSystemWatcher _filewatcher;

    protected virtual void On3MProjectArrived(string _3mProjectFileName) {
      // Copying the delegate to a local means an unsubscribe between the null check and the call
      // cannot leave a null delegate to invoke.
      EventHandler<_3MProjectArrivedEventArgs> handler = _3MProjectArrived;
      if (handler != null) {
        handler(this, new _3MProjectArrivedEventArgs(_3mProjectFileName));
      }
    }

    protected abstract void EnqueueProject(string fileName);

    internal A3MSystemWatcher(string baseWatchDir, string watchFilter, bool watchSubdirs) {
      _baseWatchDir = baseWatchDir;
      _watchFilter = watchFilter;
      _watchSubdirs = watchSubdirs;
      _log.InfoFormat("ScanImport02 - Setting base watch dir to {0}", _baseWatchDir);
      _log.InfoFormat("ScanImport02 - Setting watch filter  to {0}", _watchFilter);
      _log.InfoFormat("ScanImport02 - Setting watch sub dirs to {0}", _watchSubdirs);
    }

    /// <summary>
    /// Only the first call creates the watcher, so calling this again does not attach a second
    /// Created handler or report files twice.
    /// </summary>
    protected void Watch() {
      if (_filewatcher == null) {
        _log.Debug("ScanImport02 - creating file watcher instance");
        // The stripped path is stored back into the field, so the later directory listing also
        // uses it.
        _baseWatchDir = FileIOLongPath.RemoveUNCMarker(_baseWatchDir);
        _filewatcher = new FileSystemWatcher(_baseWatchDir, _watchFilter);
        _filewatcher.Created += OnFileInObservedDirectoryCreated;
        _filewatcher.IncludeSubdirectories = _watchSubdirs;
        _filewatcher.EnableRaisingEvents = true;
        _log.Info("ScanImport02 file watcher created");
      }
    }
    /// <summary>
    /// The watcher raises this on a background thread; BeginInvoke queues the work asynchronously
    /// on the application dispatcher, so subclass code and event handlers run on the UI thread.
    /// </summary>
    private void OnFileInObservedDirectoryCreated(object sender, FileSystemEventArgs e) {
      Thread.Sleep(1);
      Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
        _log.DebugFormat("File '{0}' created in observable directory '{1}'", e.FullPath, _baseWatchDir);
        EnqueueProject(e.FullPath);
      }));
    }

    public abstract void Import3MProjects();


  }


  public class _3MDirectSystemWatcher : A3MSystemWatcher {
    private static readonly log4net.ILog _log =
      log4net.LogManager.GetLogger("ScanImport02");

    private Dictionary<string, DateTime> _lastProjectUpdateCache = new Dictionary<string, DateTime>();

    /// <summary>
    /// The "*.*" filter lets every name through; EnqueueProject does the real filtering.
    /// </summary>
    internal _3MDirectSystemWatcher(string baseWatchDir) : base(baseWatchDir, "*.*", false) {
      _log.Debug("Initializing ScanImport02 direct file system watcher");
    }

    protected override void EnqueueProject(string fileName) {
      var ext = Path.GetExtension(fileName);
      // The extension includes its leading dot and is compared ignoring case, so if the list holds
      // ".zip", then "scan.ZIP" matches.
      if (!Config.ApplicationSettings.ScanImport02DirectModeExtensions.Contains(ext, StringComparer.InvariantCultureIgnoreCase)) {
        _log.InfoFormat("Skipping file {0} as it does not have required extension.", fileName);
        return;
      }


      _log.InfoFormat("Prescription archive arrived: {0}.", fileName);
      On3MProjectArrived(fileName);

    }

    public override void Import3MProjects() {
      // With no directory, no watcher is created, so nothing is reported until a later call finds
      // the directory.
      if (!Directory.Exists(_baseWatchDir)) {
        _log.DebugFormat("Base watch directory '{0}' does not exists. Stopping project import", _baseWatchDir);
        return;
      }

      Watch();
      _log.Info("Manually importing 3m projects");
      try {

        // Only top-level files are listed, which matches the watcher's non-recursive setting.
        string[] projects = Directory.GetFiles(_baseWatchDir, _watchFilter);
        foreach (var project in projects) {
          EnqueueProject(project);
        }
      }
      catch (Exception ex) {
        _log.ErrorFormat("Error listing projects in '{0}'. Error:\r\n{1}", _baseWatchDir, ex);
      }
    }

  }

}
