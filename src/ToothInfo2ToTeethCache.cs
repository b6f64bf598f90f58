/*
 * Groups tooth ids under tooth info keys, keeping each key's ids in insertion order without
 * duplicates. Keys compare with the dictionary's default ordinal string comparison, and a null key
 * throws.
 */
using System.Collections.Generic;

namespace SylaNex.ThreeM {
    public class ToothInfo2ToTeethCache {
        private Dictionary<string, List<string>> _cache = new Dictionary<string, List<string>>();

        public void AddToothInfoToothPair(string toothInfo, string toothId) {
            if (_cache.ContainsKey(toothInfo)) {
                if (!_cache[toothInfo].Contains(toothId)) {
                    _cache[toothInfo].Add(toothId);
                }
            }
            else {
                _cache[toothInfo] = new List<string>();
                _cache[toothInfo].Add(toothId);
            }
        }

        public IList<string> GetToothInfos() {
            return new List<string>(_cache.Keys);
        }

        /// <summary>
        /// Returns the cached list itself, so a caller's changes alter the cache; an unknown key
        /// gets a new empty list that is not stored.
        /// </summary>
        public IList<string> GetTeethForToothInfo(string toothInfo) {
            if (_cache.ContainsKey(toothInfo)) {
                return _cache[toothInfo];
            }
            else {
                return new List<string>();
            }
        }

        public int ToothInfoCount {
            get { return _cache.Count; }
        }

        public bool IsEmpty {
            get { return _cache.Count == 0; }
        }
    }
}
