// Stand-in for the host framework's ZmHash, the settings it hands to a plug-in.
using System;
using System.Collections.Generic;

namespace com.jalvanix.zmrunlib.appcom.common.framework
{
    public class ZmHash
    {
        private readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void Add(string name, object value)
        {
            Values[name] = value;
        }

        public string GetStringValue(string name)
        {
            return Values.TryGetValue(name, out var value) ? Convert.ToString(value) : null;
        }

        public int GetIntValue(string name)
        {
            return int.TryParse(GetStringValue(name), out var value) ? value : 0;
        }
    }
}
