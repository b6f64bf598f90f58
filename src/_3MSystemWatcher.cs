/*
 * Turns file system activity under a base directory into project arrival notifications. Any
 * reported path is reduced to its project folder, which is the folder directly under the base
 * directory, and that folder's prescription XML files are collected. Each file is handed to the
 * WPF dispatcher, which later loads it and raises On3MProjectArrived only when its scan data is
 * available. Import3MProjects starts watching and then sends every existing project folder through
 * the same path, so folders already present are handled like new ones.
 */
using System;
using log4net;
using System.IO;
using System.Diagnostics;
using DentalConfig.Utils;
using System.Windows;

namespace SylaNex.ThreeM
{
    public class _3MSystemWatcher : A3MSystemWatcher
    {
        private static readonly ILog _log = LogManager.GetLogger("ScanImport02");

        /// <summary>
        /// Returns quietly if the base directory is missing; otherwise watching starts first, and
        /// only then are existing folders enqueued.
        /// </summary>
        public override void Import3MProjects()
        {
            if (!Directory.Exists(_baseWatchDir))
            {
                _log.DebugFormat("Base watch directory '{0}' does not exists. Stopping project import", _baseWatchDir);
                return;
            }

            this.Watch();

            _log.Info("Manually importing 3m projects");
            try
            {
                // Only immediate subdirectories are listed, so loose files in the base directory
                // are not enqueued here.
                string[] directories = Directory.GetDirectories(_baseWatchDir, "*", SearchOption.TopDirectoryOnly);
                foreach (string dir in directories)
                {
                    EnqueueProject(dir);
                }
            }
            catch (Exception ex)
            {
                // A listing failure is only logged, and watching that has already started keeps
                // running.
                _log.ErrorFormat("Error listing projects in '{0}'. Error:\r\n{1}", _baseWatchDir, ex);
            }
        }

        public _3MSystemWatcher(string baseWatchDir)
            : base(baseWatchDir, "*.*", true)
        {
			_log.Debug("Initializing ScanImport02 file system watcher");
        }

        //action upon detection of new file in watched directories
        protected override void EnqueueProject(string fileNameOrDirectory)
        {
            try
            {
                _log.InfoFormat("Processing file/directory '{0}'.", fileNameOrDirectory);

                //check if we are in the base watch dir
                string projectDir = null;

                // A path counts as a project folder only if it exists as a directory and its
                // parent equals the base directory, ignoring trailing backslashes: with base
                // C:\scans, C:\scans\case7\ qualifies but C:\scans\case7\scan does not.
                if (Directory.Exists(fileNameOrDirectory) && Path.GetDirectoryName(fileNameOrDirectory.TrimEnd('\\')) == _baseWatchDir.TrimEnd('\\'))
                {
                    projectDir = fileNameOrDirectory;
                }
                else
                {
                    // A file or nested folder path is reduced to its first component below the base
                    // directory. For example, base\case7\scan\a.stl gives base\case7.
                    string rest = fileNameOrDirectory.Replace(_baseWatchDir, "");
                    // RemoveEmptyEntries drops the empty piece left by the leading backslash, so
                    // pathComponents[0] is the project folder name.
                    string[] pathComponents = rest.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

                    if (pathComponents.Length < 1)
                    {//situation where _baseWatchDir was checked and thus rest is the empty string
                        _log.DebugFormat("Skipping '{0}' as we are in observable directory", fileNameOrDirectory);
                        return;
                    }

                    projectDir = Path.Combine(_baseWatchDir, pathComponents[0]);
                }

				if (string.IsNullOrEmpty(projectDir))
				{
					_log.Debug("projectDir is empty");
					return;
				}

                // Only files directly in the project folder whose name contains prescription and
                // ends in .xml are considered; a folder with none of them gives no notification.
                string[] projectFiles = Directory.GetFiles(projectDir, "*prescription*.xml", SearchOption.TopDirectoryOnly);

                foreach (string projectFile in projectFiles)
                {
                    // The call is queued on the application dispatcher and returns at once, so
                    // loading happens later on that thread and its exceptions are not caught by
                    // the handler below; each queued lambda keeps its own projectFile.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, 
                        new Action(() =>
                                                   {
                                                       NotifyProjectArrivedIfCompleted(projectFile);
                                                   }));
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error queuing project '{0}'. Error:\r\n{1}", fileNameOrDirectory, ex);
            }
        }

        private void NotifyProjectArrivedIfCompleted(string projectFile)
        {
            _log.InfoFormat("Proceeding Prescription file {0}.", projectFile);
            Model.ThreeMProject project = null;

			try
			{
				project = Model.ThreeMProject.LoadProject(projectFile);
			}
			catch(Exception ex)
			{
				// A file that fails to load is logged with its inner exception messages and
				// skipped, and other queued files are unaffected.
				_log.ErrorFormat("Prescription file {0} could not be parsed. Error:\r\n{1}", projectFile, ExceptionHelper.GetExceptionMessageIncludingInnerExceptions(ex));
                
				return;
			}
            project.ProjectFullName = projectFile;
            
            
            // An incomplete prescription is only logged; a later EnqueueProject for the same
            // folder loads the file again and can then report it.
            bool complete = project.IsScanDataAvail();
            if (complete)
            {
                _log.InfoFormat("Prescription {0} is complete.", projectFile);
                On3MProjectArrived(projectFile);
            }
            else
            {
                _log.InfoFormat("Prescription {0} is incomplete. Skipping prescription.", projectFile);
            }
        }
    }
}
