/*
 * Wraps a StackExchange.Redis database as a BaseCache and keeps one instance per host, port and
 * share setting, built from a ZmHash config and reused through a static dictionary. ObjCache is
 * set by CreateByConfig. The get, set and remove methods each pass the key through ConvertCacheKey
 * before calling Redis. Test does a write-then-read round trip through that path, while TestRaw
 * connects to a local server directly and prints to the console.
 */
using System;
using StackExchange.Redis;
using System.Collections.Concurrent;
using com.jalvanix.zmrunlib.appcom.common.framework;


namespace com.jalvanix.zmrunlib.appcom.plugin.redis
{
    public class RedisCache : BaseCache
    {
        public static ConcurrentDictionary<string, RedisCache> CacheInstanceDic = new ConcurrentDictionary<string, RedisCache>();

        public IDatabase ObjCache { get; set; }

        public static BaseCache CreateByConfig(ZmHash cacheConfig)
        {
            var strHost = "127.0.0.1";
            var remoteHost = cacheConfig.GetStringValue("host");
            if (!String.IsNullOrEmpty(remoteHost))
            {
                strHost = remoteHost;
            }

            var intPort = 6379;
            var remotePort = cacheConfig.GetIntValue("port");
            if (remotePort > 0)
            {
                intPort = remotePort;
            }

            var share = 0;
            var remoteShare = cacheConfig.GetIntValue("share");
            if (remoteShare > 0)
            {
                share = remoteShare;
            }

            var strKey = strHost + "__" + intPort + "__" + share;
            // The check and the later TryAdd are not atomic, so two callers can both connect; the
            // loser closes its connection and returns the stored instance.
            if (CacheInstanceDic.ContainsKey(strKey))
            {
                return CacheInstanceDic[strKey];
            }

            RedisCache objRedisCache = new RedisCache();
            // Share is part of the dictionary key but not the connection string, so entries that
            // differ only in share open separate connections to the same server.
            var objCache = ConnectionMultiplexer.Connect(strHost + ":" + intPort).GetDatabase();
            objRedisCache.ObjCache = objCache;

            objRedisCache.IsSharedCache = share > 0;

            if (!CacheInstanceDic.TryAdd(strKey, objRedisCache))
            {
                objCache.Multiplexer.Dispose();
                return CacheInstanceDic[strKey];
            }

            return objRedisCache;
        }

        public override string GetCacheString(string CacheKey)
        {
            var sKey = ConvertCacheKey(CacheKey);
            // The RedisValue is converted implicitly to string, so a missing key gives null.
            return ObjCache.StringGet(sKey);
        }

        public override void SetCacheString(string CacheKey, string objObject)
        {
            var sKey = ConvertCacheKey(CacheKey);
            ObjCache.StringSet(sKey, objObject);
        }

        //缓存秒数
        public override void SetCacheStringSeconds(string CacheKey, string objObject, int Seconds)
        {
            var sKey = ConvertCacheKey(CacheKey);
            // The seconds are split into hours, minutes and seconds with the same total: 3725
            // gives 1h 2m 5s.
            ObjCache.StringSet(sKey, objObject, new TimeSpan(Seconds / 3600, Seconds % 3600 / 60, Seconds % 60));
        }

        //清除数据
        public override void RemoveCache(string CacheKey)
        {
            var sKey = ConvertCacheKey(CacheKey);
            ObjCache.KeyDelete(sKey);
        }

        public static ZmReturnMsg Test(string host, int port)
        {
            ZmHash config = new ZmHash();
            config.Add("host", host);
            config.Add("port", port);
            // This goes through CreateByConfig, so a repeat test for the same server reuses the
            // stored connection.
            var objCache = CreateByConfig(config);
            objCache.SetCacheString("rediskey", "redisTestData");
            return ZmReturnMsg.OkMsg(objCache.GetCacheString("rediskey"));
        }

        //获取redis连接
        public static void TestRaw()
        {
            // 连接到 Redis 服务器
            using var redis = ConnectionMultiplexer.Connect("127.0.0.1:6379");

            // 获取 Redis 数据库实例
            var db = redis.GetDatabase();

            // 设置一个键值对
            db.StringSet("myKey", "Hello, Redis!");

            // 获取键对应的值
            var value = (string)db.StringGet("myKey");
            // Unlike CreateByConfig, this uses a fixed local address and skips the dictionary. The
            // using declaration disposes the connection when the method returns.
            Console.WriteLine("Value retrieved from Redis: " + value);

            // 示例：处理哈希类型数据
            var entries = new HashEntry[]
            {
        new HashEntry("field1", "value1"),
        new HashEntry("field2", "value2")
            };

            // 设置哈希键值对
            db.HashSet("myHash", entries);

            // 获取哈希键对应的所有值
            foreach (var entry in db.HashGetAll("myHash"))
            {
                // HashGetAll returns every field of myHash, including any set before this call.
                Console.WriteLine($"Field: {entry.Name}, Value: {entry.Value}");
            }
        }
    }
}
