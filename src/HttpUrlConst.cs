/*
 * Maps message type ids to endpoint URLs. Every entry in Web_Urls points to Web_MainGame. Reading
 * Web_Urls with an unmapped id through the indexer throws KeyNotFoundException.
 */
using System.Collections.Generic;

public class HttpUrlConst
{
    static private string Web_UserCenter = "http://203.0.113.254:8080/client/request";
    static private string Web_GameCenter = "http://203.0.113.14:8802/gc";
    static private string Web_PayCenter  = "http://203.0.113.14:8802/pc";
    static private string Web_GameTop    = "http://203.0.113.14:8802/gt";
    /// <summary>
    /// This must stay declared above Web_Urls. Static field initializers run in textual order, so
    /// if it were moved below, every entry would capture null.
    /// </summary>
    static private string Web_MainGame = "http://203.0.113.254:8080/client/request";

    /// <summary>
    /// The collection initializer calls Add for each entry, so two ids with the same value would
    /// throw when the type is first initialized.
    /// </summary>
    static public Dictionary<int , string> Web_Urls = new Dictionary<int,string> {
        { (int)vmessllage.Mtype.MSG_LOGIN_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_BUY_GOODS_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_OPEN_DREAMACT_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_OPEN_DREAMACT_RESULT_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_OPEN_DREAMPACK_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_DREAM_PAY_SUC_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_DREAM_CHECK_IN_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_DREAM_CHECK_IN_RESULT_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_MEMBER_INFO_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_MEMBER_INFO_RESULT_REQUEST , Web_MainGame },
        { (int)vmessllage.Mtype.MSG_RECEIVE_SYSTEM_MAIL_REQUEST , Web_MainGame }

    };
}
