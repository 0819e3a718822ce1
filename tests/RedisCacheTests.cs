using System;
using StackExchange.Redis;
using com.jalvanix.zmrunlib.appcom.common.framework;
using com.jalvanix.zmrunlib.appcom.plugin.redis;
using Xunit;

namespace com.jalvanix.zmrunlib.appcom.plugin.redis.tests
{
    public class RedisCacheTests
    {
        private static ZmHash Config(string name, object value)
        {
            var config = new ZmHash();
            config.Add(name, value);
            return config;
        }

        private static RedisCache Cache()
        {
            // CreateByConfig returns BaseCache, and the cast exposes ObjCache for direct database
            // checks.
            return (RedisCache)RedisCache.CreateByConfig(new ZmHash());
        }

        [Fact]
        public void CreateByConfigKeepsOneInstancePerHostPortAndShare()
        {
            var cache = Cache();
            Assert.False(cache.IsSharedCache);
            Assert.Same(cache, Cache());
            var shared = RedisCache.CreateByConfig(Config("share", 1));
            Assert.True(shared.IsSharedCache);
            Assert.NotSame(cache, shared);
            // Port 0 yields the default instance, so a zero port is treated the same as an absent
            // one.
            Assert.Same(cache, RedisCache.CreateByConfig(Config("port", 0)));
            Assert.Throws<RedisConnectionException>(() => RedisCache.CreateByConfig(Config("port", 1)));
            // A failed connection leaves no entry behind, under the host__port__share key format.
            Assert.False(RedisCache.CacheInstanceDic.ContainsKey("127.0.0.1__1__0"));
        }

        [Fact]
        public void SetCacheStringIsReadBackUnderItsOwnKey()
        {
            Cache().SetCacheString("stringKey", "stringValue");
            Assert.Equal("stringValue", Cache().GetCacheString("stringKey"));
            Assert.Null(Cache().GetCacheString("missingKey"));
            // Shared keys skip the name prefix, so the shared instance looks up a different key
            // and finds nothing.
            Assert.Null(RedisCache.CreateByConfig(Config("share", 1)).GetCacheString("stringKey"));
        }

        [Fact]
        public void SetCacheStringSecondsSetsTheExpiry()
        {
            Cache().SetCacheStringSeconds("secondsKey", "secondsValue", 3725);
            Assert.Equal("secondsValue", Cache().GetCacheString("secondsKey"));
            var ttl = Cache().ObjCache.KeyTimeToLive(Cache().ConvertCacheKey("secondsKey")).Value;
            // With 3725 seconds set, the test accepts any remaining lifetime above one hour, which
            // allows for time passing between the set and the check.
            Assert.InRange(ttl, TimeSpan.FromSeconds(3601), TimeSpan.FromSeconds(3725));
        }

        [Fact]
        public void RemoveCacheDeletesTheKey()
        {
            Cache().SetCacheString("removeKey", "removeValue");
            Cache().RemoveCache("removeKey");
            Assert.Null(Cache().GetCacheString("removeKey"));
        }

        [Fact]
        public void TestReturnsTheStoredData()
        {
            Assert.Equal("redisTestData", RedisCache.Test("127.0.0.1", 6379).Msg);
        }

        [Fact]
        public void TestRawStoresItsKeyAndHash()
        {
            var db = Cache().ObjCache;
            // Deleting first ensures the asserted values come from TestRaw rather than an earlier
            // run.
            db.KeyDelete(new RedisKey[] { "myKey", "myHash" });
            RedisCache.TestRaw();
            Assert.Equal("Hello, Redis!", (string)db.StringGet("myKey"));
            var hash = db.HashGetAll("myHash").ToStringDictionary();
            Assert.Equal("value1", hash["field1"]);
            Assert.Equal("value2", hash["field2"]);
        }
    }
}
