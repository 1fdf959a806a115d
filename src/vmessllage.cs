/*
 * Message (action) ids of the game server protocol, used as keys of HttpUrlConst.Web_Urls and as
 * the actionId of requests and replies. 1001 is login (HttpClient treats a failed 1001 as "cannot
 * log in"); the others follow it.
 */

public class vmessllage
{
    public enum Mtype
    {
        MSG_LOGIN_REQUEST = 1001,
        MSG_BUY_GOODS_REQUEST = 1002,
        MSG_OPEN_DREAMACT_REQUEST = 1003,
        MSG_OPEN_DREAMACT_RESULT_REQUEST = 1004,
        MSG_OPEN_DREAMPACK_REQUEST = 1005,
        MSG_DREAM_PAY_SUC_REQUEST = 1006,
        MSG_DREAM_CHECK_IN_REQUEST = 1007,
        MSG_DREAM_CHECK_IN_RESULT_REQUEST = 1008,
        MSG_MEMBER_INFO_REQUEST = 1009,
        MSG_MEMBER_INFO_RESULT_REQUEST = 1010,
        MSG_RECEIVE_SYSTEM_MAIL_REQUEST = 1011,
    }
}
