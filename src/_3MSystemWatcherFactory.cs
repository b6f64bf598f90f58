/*
 * Hands out one shared A3MSystemWatcher for each combination of import mode and watch directory,
 * through a single factory instance. GetSystemWatcher checks that the path is rooted and that the
 * mode is a single flag, creates the directory if it is missing, and then lowercases the path to
 * build the cache key. Under a lock it creates a _3MDirectSystemWatcher or a _3MSystemWatcher on
 * the first request for a key and returns the cached object on every later request.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.IO;
using DentalConfig.Utils;
using DentalConfig;

namespace SylaNex.ThreeM
{
    public class _3MSystemWatcherFactory
    {
        private static readonly ILog _log = LogManager.GetLogger("ScanImport02");
        
        /// <summary>
        /// Keys are the mode name, '#', and the lowercased path, for example
        /// DirectProjectImport#c:\scans; entries are never removed, so each watcher lives as long
        /// as the factory.
        /// </summary>
        private Dictionary<string, A3MSystemWatcher> _watcherCache = new Dictionary<string, A3MSystemWatcher>();
        /// <summary>
        /// Guards _watcherCache so that the check-then-add cannot race between concurrent callers.
        /// </summary>
        private object _cacheLock = new object();

        public A3MSystemWatcher GetSystemWatcher(string watchDir, ScanImport02ImportMode importMode)
        {
            _log.DebugFormat("Quering for ScanImport02 system watcher for watch dir {0} and import mode {1}", 
                watchDir, importMode);

            if (!Path.IsPathRooted(watchDir))
            {
                _log.Debug("Watch directory path is not rooted");
                throw new ArgumentException("WatchDirNotRooted");
            }

            // Zero and combined flag values are rejected before any directory is created.
            if (!IsPowerOfTwo((ulong)importMode))
            {
                _log.DebugFormat("Composed import mode {0} not supported", importMode);
                throw new ArgumentException("ImportModeNotSupported:" + importMode);
            }

            //ensure dir exists;
            if (!Directory.Exists(watchDir))
            {
                try
                {
                    Directory.CreateDirectory(watchDir);
                    _log.InfoFormat("Directory to watch '{0}' created", watchDir);
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat("Error creating directory to watch '{0}'. Error:\r\n{1}", watchDir, ex);
                    // The original exception reaches the caller only as text inside the translated
                    // message, not as an inner exception.
                    throw new Exception(ConfigBase.Translation.StringFormat("ScanImport02.DirectoryCreationFailed", watchDir, ExceptionHelper.GetExceptionMessageIncludingInnerExceptions(ex)));
                }
            }

            //make it lower case
            watchDir = watchDir.ToLowerInvariant();

            //develop a key for the cache, we may have a ScanImport02 importer watching several directories
            //and thus having mulitple watchers hence one ScanImport02 system watcher object cannot represent it
            string cacheKey = importMode + "#" + watchDir;

            lock (_cacheLock)
            {
                if (!_watcherCache.ContainsKey(cacheKey))
                {
                    A3MSystemWatcher result = null;

                    // Only these two modes are built; any other single-flag value throws below and
                    // nothing is cached for it.
                    if (importMode == ScanImport02ImportMode.DirectProjectImport)
                    {
                        result = new _3MDirectSystemWatcher(watchDir);
                        _log.Info("Created _3MDirectSystemWatcher");
                    }
                    else if (importMode == ScanImport02ImportMode.ComposedProjectImport)
                    {
                        result = new _3MSystemWatcher(watchDir);
                        _log.Info("Created _3MSystemWatcher");
                    }
                    else
                    {
                        _log.ErrorFormat("Unknown import mode {0}", importMode); 
                        throw new ArgumentException("ImportModeNotSupported:" + importMode);
                    }

                    _watcherCache.Add(cacheKey, result);
                }

                return _watcherCache[cacheKey];
            }
        }

        /// <summary>
        /// Clearing the lowest set bit with x &amp; (x - 1) leaves zero only when a single bit is
        /// set: 4 &amp; 3 = 0 gives true, while 6 &amp; 5 = 4 gives false.
        /// </summary>
        private bool IsPowerOfTwo(ulong x)
        {
            return (x != 0) && ((x & (x - 1)) == 0);
        }

        #region singleton
        public static _3MSystemWatcherFactory Instance
        {
            get
            {
                return Nested.TheSingleton;
            }
        }

        /// <summary>
        /// The runtime initializes TheSingleton once, no later than the first use of Nested, and
        /// the private constructor below prevents any other instance.
        /// </summary>
        private class Nested
        {
            internal static readonly _3MSystemWatcherFactory TheSingleton = new _3MSystemWatcherFactory();
        }

        private _3MSystemWatcherFactory()
        {
        }
        #endregion
    }
}
