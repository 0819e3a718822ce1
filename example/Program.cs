// Does the host's part: name=value arguments become the cache's config, the rest name one command.
using System;
using System.Linq;
using com.jalvanix.zmrunlib.appcom.common.framework;
using com.jalvanix.zmrunlib.appcom.plugin.redis;

// Settings must come first: TakeWhile stops at the first argument without '=', so "host=h set k v"
// gives config {host: h} and command [set, k, v], while a setting placed after the command word
// ends up in the command instead.
var config = new ZmHash();
foreach (var setting in args.TakeWhile(a => a.Contains('=')))
{
    // A count of 2 keeps any later '=' in the value, so "a=b=c" sets a to "b=c".
    var pair = setting.Split('=', 2);
    config.Add(pair[0], pair[1]);
}
var command = args.SkipWhile(a => a.Contains('=')).ToArray();
// A local function, so a connection is built only by commands that use the cache. Test, raw and
// the usage path never create one.
BaseCache Cache() => RedisCache.CreateByConfig(config);

switch (command.FirstOrDefault())
{
    // The guard routes "set" with a fourth word to the timed form. int.Parse throws if that word
    // isn't a number.
    case "set" when command.Length > 3:
        Cache().SetCacheStringSeconds(command[1], command[2], int.Parse(command[3]));
        break;
    case "set":
        Cache().SetCacheString(command[1], command[2]);
        break;
    case "get":
        Console.WriteLine(Cache().GetCacheString(command[1]));
        break;
    case "remove":
        Cache().RemoveCache(command[1]);
        break;
    case "test":
        Console.WriteLine(RedisCache.Test(command[1], int.Parse(command[2])).Msg);
        break;
    case "raw":
        RedisCache.TestRaw();
        break;
    default:
        Console.Error.WriteLine("usage: [host=H] [port=P] [share=S] set KEY VALUE [SECONDS] | get KEY | remove KEY | test HOST PORT | raw");
        return 1;
}
return 0;
