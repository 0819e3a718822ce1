// Stand-in for the host framework's ZmReturnMsg, the message a call returns.
namespace com.jalvanix.zmrunlib.appcom.common.framework
{
    public class ZmReturnMsg
    {
        public string Msg { get; set; }

        public static ZmReturnMsg OkMsg(string msg)
        {
            return new ZmReturnMsg { Msg = msg };
        }
    }
}
