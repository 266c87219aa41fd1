using System;
using Microsoft.Extensions.Caching.Memory;

namespace DORDEBEX_Core.Caches
{
    public interface ICacheService
    {
        bool Exists(string key);

        /// <summary>
        /// Keeps the value for the given seconds; -1 keeps it until it is removed.
        /// </summary>
        bool Add(string key, string value, int expireSeconds = -1);

        void Remove(string key);
    }

    /// <summary>
    /// The cache kept in this process's memory.
    /// </summary>
    public class MemoryCacheService : ICacheService
    {
        private readonly IMemoryCache _cache;

        public MemoryCacheService(IMemoryCache cache)
        {
            _cache = cache;
        }

        public bool Exists(string key) => _cache.TryGetValue(key, out _);

        public bool Add(string key, string value, int expireSeconds = -1)
        {
            if (expireSeconds == -1)
                _cache.Set(key, value);
            else
                _cache.Set(key, value, TimeSpan.FromSeconds(expireSeconds));
            return true;
        }

        public void Remove(string key) => _cache.Remove(key);
    }
}
