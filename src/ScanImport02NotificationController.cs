/*
 * Links the 3M scan import's notification view to WPF routed commands. The constructor registers
 * eight class-level bindings on Control, each pairing a ScanImport02Commands command with an
 * execute handler and a can-execute handler. The indexer maps the base class's CommandAction
 * values to those same commands. Execute handlers either change the inherited Projects list
 * through ActiveProject or call inherited helpers. Every can-execute handler reports true, so
 * these commands are always enabled.
 */
using SylaNex.Import.Common;
using System.Collections.Generic;
using System.Windows.Input;

namespace SylaNex.ThreeM
{
    public class ScanImport02NotificationController : AImportNotificationController
    {
        /// <summary>
        /// Display name of this importer, separate from the identifier returned by GetImporterId.
        /// </summary>
        public override string ScanImportName
        {
            get {
                return "3M";
            }
        }

        /// <summary>
        /// Class bindings apply to every Control in the application, so any control raising one of
        /// these commands reaches this instance's handlers. Each constructor call registers another
        /// full set of bindings.
        /// </summary>
        public ScanImport02NotificationController()
        {
            CommandManager.RegisterClassCommandBinding(
                    typeof(System.Windows.Controls.Control),
                    new CommandBinding(
                        ScanImport02Commands.OpenDentalProject,
                        ExecuteLoadTreatment,
                        CanExecuteLoadTreatment
                    )
                );
            CommandManager.RegisterClassCommandBinding(
                typeof(System.Windows.Controls.Control),
                new CommandBinding(
                    ScanImport02Commands.RemoveProject,
                    ExecuteRemoveTreatment,
                    CanExecuteRemoveTreatment
                )
            );
            CommandManager.RegisterClassCommandBinding(
                typeof(System.Windows.Controls.Control),
                new CommandBinding(
                    ScanImport02Commands.OverrideProject,
                    ExecuteOverrideTreatment,
                    CanExecuteOverrideTreatment
                )
            );
            CommandManager.RegisterClassCommandBinding(
                typeof(System.Windows.Controls.Control),
                new CommandBinding(
                    ScanImport02Commands.KeepProject,
                    ExecuteKeepTreatment,
                    CanExecuteKeepTreatment
                )
            );
            CommandManager.RegisterClassCommandBinding(
                typeof(System.Windows.Controls.Control),
                new CommandBinding(
                    ScanImport02Commands.ResolveConflict,
                    ExecuteResolveConflict,
                    CanExecuteResolveConflict
                )
            );
            CommandManager.RegisterClassCommandBinding(
                typeof(System.Windows.Controls.Control),
                new CommandBinding(
                    ScanImport02Commands.OpenDentalProjectInExplorer,
                    ExecuteOpenInExplorer,
                    CanExecuteOpenInExplorer
                )
            );
            CommandManager.RegisterClassCommandBinding(
                typeof(System.Windows.Controls.Control),
                new CommandBinding(
                    ScanImport02Commands.OpenOriginProjectInExplorer,
                    ExecuteOpenInExplorerSourceDir,
                    CanExecuteOpenInExplorerSourceDir
                )
            );
            CommandManager.RegisterClassCommandBinding(
                typeof(System.Windows.Controls.Control),
                new CommandBinding(
                    ScanImport02Commands.ShowChanges,
                    ExecuteShowChanges,
                    CanExecuteShowChanges
                )
            );
        }

        /// <summary>
        /// Identifier of this importer, distinct from the "3M" display name.
        /// </summary>
        protected override string GetImporterId()
        {
            return "ScanImport02";
        }

        /// <summary>
        /// Covers exactly eight CommandAction cases. Any other value falls through the switch and
        /// returns null.
        /// </summary>
        protected override ICommand this[CommandAction action]
        {
            get
            {
                ICommand cmd = null;
                switch (action)
                {
                    case CommandAction.LoadProject:
                        cmd = ScanImport02Commands.OpenDentalProject;
                        break;
                    case CommandAction.OpenProjectInExplorer:
                        cmd = ScanImport02Commands.OpenDentalProjectInExplorer;
                        break;
                    case CommandAction.OpenOriginProjectInExplorer:
                        cmd = ScanImport02Commands.OpenOriginProjectInExplorer;
                        break;
                    case CommandAction.OverrideProject:
                        cmd = ScanImport02Commands.OverrideProject;
                        break;
                    case CommandAction.RemoveProject:
                        cmd = ScanImport02Commands.RemoveProject;
                        break;
                    case CommandAction.KeepProject:
                        cmd = ScanImport02Commands.KeepProject;
                        break;
                    case CommandAction.ResolveConflict:
                        cmd = ScanImport02Commands.ResolveConflict;
                        break;
                    case CommandAction.ShowChanges:
                        cmd = ScanImport02Commands.ShowChanges;
                        break;
                }
                return cmd;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Loading is delegated entirely to the inherited LoadActiveProject.
        /// </summary>
        private void ExecuteLoadTreatment(object sender, ExecutedRoutedEventArgs e)
        {
            LoadActiveProject();
        }

        /// <summary>
        /// Always true, as are the other can-execute handlers below. Only the remove, override and
        /// keep handlers check for a missing active project, and they do it when they run.
        /// </summary>
        private void CanExecuteLoadTreatment(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ExecuteRemoveTreatment(object sender, ExecutedRoutedEventArgs e)
        {
            // ActiveProject is read once, so the null check and the removal use the same object.
            var activeProject = ActiveProject;
            // With no active project the command does nothing.
            if (activeProject == null)
                return;

            // Only the list entry is dropped. Unlike the override path, no conflict action runs.
            Projects.Remove(activeProject);
        }

        private void CanExecuteRemoveTreatment(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ExecuteOverrideTreatment(object sender, ExecutedRoutedEventArgs e)
        {
            var activeProject = this.ActiveProject;
            if (activeProject == null)
                return;

            // The conflict action is optional and runs while the project is still in Projects.
            // When it is null, the project is still removed.
            if (activeProject.ConflictResolveAction != null)
                activeProject.ConflictResolveAction();

            //remove resolved project
            Projects.Remove(activeProject);
        }

        private void CanExecuteOverrideTreatment(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Same steps as ExecuteRemoveTreatment: ConflictResolveAction is not invoked, and only the
        /// entry leaves Projects.
        /// </summary>
        private void ExecuteKeepTreatment(object sender, ExecutedRoutedEventArgs e)
        {
            var activeProject = this.ActiveProject;
            if (activeProject == null)
                return;

            //remove not resolved project
            Projects.Remove(activeProject);
        }

        private void CanExecuteKeepTreatment(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Resolution is left to the inherited ResolveConflictActiveProject. Unlike the override
        /// handler, this one neither reads ActiveProject nor removes anything itself.
        /// </summary>
        private void ExecuteResolveConflict(object sender, ExecutedRoutedEventArgs e)
        {
            ResolveConflictActiveProject();
        }

        private void CanExecuteResolveConflict(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Opens the project location through the inherited OpenDentalProjectInExporer, passing no
        /// arguments.
        /// </summary>
        private void ExecuteOpenInExplorer(object sender, ExecutedRoutedEventArgs e)
        {
            OpenDentalProjectInExporer();
        }

        private void CanExecuteOpenInExplorer(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }


        /// <summary>
        /// Source-directory counterpart of ExecuteOpenInExplorer, calling the inherited
        /// OpenSourceProjectInExporer instead.
        /// </summary>
        private void ExecuteOpenInExplorerSourceDir(object sender, ExecutedRoutedEventArgs e)
        {
            OpenSourceProjectInExporer();
        }

        private void CanExecuteOpenInExplorerSourceDir(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The handler passes no arguments, so which folder opens and which items are selected is
        /// decided by the inherited helper.
        /// </summary>
        private void ExecuteShowChanges(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFolderInExplorerAndSelectItems();
        }

        private void CanExecuteShowChanges(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion Event Handlers
    }
}
