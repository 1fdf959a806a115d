/*
 * A reply from the game server as the parsers registered in NetworkMsgManager get it: the action
 * id it answers, the type it came by (0 HTTP, 1 socket) and the reply's data, the JSON text the
 * server sent.
 */

namespace Net
{
    public class NetResponseMsg : ResponseMsgBase
    {
        protected string m_Data;

        public NetResponseMsg(int actionId, int type, string data)
        {
            m_ActionId = actionId;
            m_Type = type;
            m_Data = data;
        }

        public override void setData(object obj)
        {
            m_Data = obj == null ? null : obj.ToString();
        }

        public override object getData()
        {
            return m_Data;
        }
    }
}
