// Stand-in for the host framework's BaseCache, the base of its cache plug-ins.
using System;

namespace com.jalvanix.zmrunlib.appcom.common.framework
{
    public abstract class BaseCache
    {
        public bool IsSharedCache { get; set; }

        // A shared key is seen by every program on the server; an unshared one is kept apart by the application's name.
        public string ConvertCacheKey(string CacheKey)
        {
            return IsSharedCache ? CacheKey : AppDomain.CurrentDomain.FriendlyName + ":" + CacheKey;
        }

        public abstract string GetCacheString(string CacheKey);

        public abstract void SetCacheString(string CacheKey, string objObject);

        public abstract void SetCacheStringSeconds(string CacheKey, string objObject, int Seconds);

        public abstract void RemoveCache(string CacheKey);
    }
}
