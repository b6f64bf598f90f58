using System;
using System.Collections.Generic;
using System.Linq;

namespace SylaNex.ThreeM
{
    /// <summary>
    /// Maps each tooth info entry to the distinct tooth ids added for it, keeping the order in
    /// which they were added.
    /// </summary>
    public class ToothInfo2ToTeethCache
    {
        public void AddToothInfoToothPair(string toothInfo, string toothId)
        {
            if (_cache.ContainsKey(toothInfo))
            {
                // A repeated pair is ignored, so adding the same pair twice leaves one entry.
                if (!_cache[toothInfo].Contains(toothId))
                {
                    _cache[toothInfo].Add(toothId);
                }
            }
            else
            {
                _cache[toothInfo] = new List<string>();
                _cache[toothInfo].Add(toothId);
            }
        }

        public IList<string> GetToothInfos()
        {
            return new List<string>(_cache.Keys);
        }

        public IList<string> GetTeethForToothInfo(string toothInfo)
        {
            if (_cache.ContainsKey(toothInfo))
            {
                // Returns the stored list itself, so changes by the caller alter the cache.
                return _cache[toothInfo];
            }
            else
            {
                // An unknown entry yields a fresh empty list and is not added to the cache.
                return new List<string>();
            }
        }

        public int ToothInfoCount
        {
            get
            {
                return _cache.Count;
            }
        }
        
        public bool IsEmpty
        {
            get
            {
                return _cache.Count == 0;
            }
        }

        private Dictionary<string, List<string>> _cache = new Dictionary<string, List<string>>();
    }
}
