/*
 * Checks the watcher factory and the direct import mode. The factory rejects a relative folder and
 * any mode that is not a single flag, creates a missing folder, and hands back one watcher per
 * folder and mode. Direct import announces matching top-level files synchronously.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DentalConfig;
using Xunit;

namespace SylaNex.ThreeM.Tests {
    public class WatcherTests {
        /// <summary>
        /// The factory is a single shared instance. Each test uses its own folder, so cached
        /// watchers do not carry over between tests.
        /// </summary>
        private static _3MSystemWatcherFactory Factory {
            get { return _3MSystemWatcherFactory.Instance; }
        }

        [Fact]
        public void GetSystemWatcher_RefusesRelativeDirAndNoOrSeveralModes() {
            var dir = new TestFiles().Dir;
            Assert.Equal("WatchDirNotRooted", Assert.Throws<ArgumentException>(() => Factory.GetSystemWatcher("cases", ScanImport02ImportMode.DirectProjectImport)).Message);
            // The mode is written with the enum's own formatting. Zero gives "0", and both flags
            // give their names joined by a comma.
            Assert.Equal("ImportModeNotSupported:0", Assert.Throws<ArgumentException>(() => Factory.GetSystemWatcher(dir, 0)).Message);
            Assert.Equal("ImportModeNotSupported:DirectProjectImport, ComposedProjectImport", Assert.Throws<ArgumentException>(
                () => Factory.GetSystemWatcher(dir, ScanImport02ImportMode.DirectProjectImport | ScanImport02ImportMode.ComposedProjectImport)).Message);
        }

        [Fact]
        public void GetSystemWatcher_CreatesDirAndKeepsOneWatcherPerModeAndDir() {
            // The folder is deliberately not created, to show that GetSystemWatcher creates it.
            var dir = new TestFiles(false).Dir;
            var direct = Factory.GetSystemWatcher(dir, ScanImport02ImportMode.DirectProjectImport);
            Assert.True(Directory.Exists(dir));
            Assert.IsType<_3MDirectSystemWatcher>(direct);
            // Asking again with the same folder and mode returns the cached instance. The composed
            // mode yields a separate watcher of another type.
            Assert.Same(direct, Factory.GetSystemWatcher(dir, ScanImport02ImportMode.DirectProjectImport));

            var composed = Factory.GetSystemWatcher(dir, ScanImport02ImportMode.ComposedProjectImport);
            Assert.IsType<_3MSystemWatcher>(composed);
            Assert.NotSame(direct, composed);
        }

        /// <summary>
        /// The extensions come from ApplicationSettings.xml beside the test binaries, and the
        /// expected result assumes ".zip" is among them. Extensions match regardless of case,
        /// subfolders are not searched and the text file is skipped.
        /// </summary>
        [Fact]
        public void DirectImport_AnnouncesTopLevelFilesWithConfiguredExtensions() {
            var files = new TestFiles();
            var zip = files.Write("case1.zip");
            var upperZip = files.Write("case2.ZIP");
            files.Write("notes.txt");
            Directory.CreateDirectory(Path.Combine(files.Dir, "sub"));
            File.WriteAllText(Path.Combine(files.Dir, "sub", "case3.zip"), "");

            var watcher = Factory.GetSystemWatcher(files.Dir, ScanImport02ImportMode.DirectProjectImport);
            var announced = new List<string>();
            watcher._3MProjectArrived += (sender, e) => announced.Add(e.ProjectFileName);
            watcher.Import3MProjects();

            // Ordinal sorting puts case1.zip before case2.ZIP, so the comparison does not depend
            // on enumeration order.
            announced.Sort(StringComparer.Ordinal);
            Assert.Equal(new[] { zip, upperZip }, announced);
        }

        [Fact]
        public void DirectImport_MissingDirAnnouncesNothing() {
            var files = new TestFiles();
            var watcher = Factory.GetSystemWatcher(files.Dir, ScanImport02ImportMode.DirectProjectImport);
            // The folder is deleted after the watcher exists. Importing then announces nothing and
            // does not throw.
            Directory.Delete(files.Dir);
            var announced = new List<string>();
            watcher._3MProjectArrived += (sender, e) => announced.Add(e.ProjectFileName);
            watcher.Import3MProjects();
            Assert.Empty(announced);
        }
    }
}
