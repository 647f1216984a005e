/*
 * Stores objects by key in a Hashtable, and every operation takes one private lock so that calls
 * from several threads do not interleave. Add keeps the first value stored for a key. Get returns
 * null when the key is absent or when the stored value is not of type T.
 */
using System.Collections;

namespace RenveVo
{
    public class DataCache
    {
        Hashtable _cache;
        object _syncRoot;
        
        public DataCache()
        {
            _cache = new Hashtable();
            _syncRoot = new object();
        }

        public void Add(object key, object data)
        {
            lock (_syncRoot)
            {
                if (!_cache.ContainsKey(key))
                    _cache.Add(key, data);
            }
        }

        public T Get<T>(object key) where T : class
        {
            lock (_syncRoot)
            {
                if (_cache.ContainsKey(key))
                    return _cache[key] as T;
                return null;
            }
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                _cache.Clear();
            }
        }
    }
}
