// Stand-in for the host program's import list (SylaNex.Import.Common): the imported cases and
// what the list does with the active one. It shows no UI; the host's own list does.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;

namespace SylaNex.Import.Common {
    public enum CommandAction {
        LoadProject,
        RemoveProject,
        OverrideProject,
        KeepProject,
        ResolveConflict,
        OpenProjectInExplorer,
        OpenOriginProjectInExplorer,
        ShowChanges
    }

    /// <summary>
    /// One imported case: where the scanner left it, where the lab keeps it, and what settles its
    /// conflict with a case the lab already has.
    /// </summary>
    public class ImportProject {
        public string SourcePath { get; set; }

        public string DentalProjectPath { get; set; }

        public Action ConflictResolveAction { get; set; }

        public bool IsLoaded { get; set; }
    }

    public abstract class AImportNotificationController {
        public ObservableCollection<ImportProject> Projects { get; } = new ObservableCollection<ImportProject>();

        public ImportProject ActiveProject { get; set; }

        public abstract string ScanImportName { get; }

        protected abstract string GetImporterId();

        protected abstract ICommand this[CommandAction action] { get; }

        protected void LoadActiveProject() {
            if (ActiveProject != null) {
                ActiveProject.IsLoaded = true;
            }
        }

        /// <summary>
        /// Settles the conflict and keeps the case in the list.
        /// </summary>
        protected void ResolveConflictActiveProject() {
            if (ActiveProject != null && ActiveProject.ConflictResolveAction != null) {
                ActiveProject.ConflictResolveAction();
                ActiveProject.ConflictResolveAction = null;
            }
        }

        protected void OpenDentalProjectInExporer() {
            OpenInExplorer(ActiveProject?.DentalProjectPath, false);
        }

        protected void OpenSourceProjectInExporer() {
            OpenInExplorer(ActiveProject?.SourcePath, false);
        }

        /// <summary>
        /// Shows the changes: the lab's case, selected in its folder.
        /// </summary>
        protected void OpenFolderInExplorerAndSelectItems() {
            OpenInExplorer(ActiveProject?.DentalProjectPath, true);
        }

        private static void OpenInExplorer(string path, bool select) {
            if (!string.IsNullOrEmpty(path)) {
                Process.Start("explorer.exe", (select ? "/select,\"" : "\"") + path + "\"");
            }
        }
    }
}
