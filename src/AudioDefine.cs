/*
 * Audio clip names used as keys for background music and sound effects. The fields are static and
 * writable, so any code can change a name while the game runs.
 */
using UnityEngine;




public class AudioDefine
{
    public AudioDefine()
    {
    }

    public static string HALL_BG = "bgm_lobby";//大厅背景音乐
    public static string WXHH_BG = "WXHHbgm";
    public static string MATCH_BG = "bgm_cpt";//比赛场背景音乐
    public static string COMMON_BUTTON_CLICK = "B02";

    public static string FISH_CATCH_BOSS = "CoinLightMove";//捕BOSS鱼，奖励金币光效移动      
    public static string CHANGE_GUN = "change_seat";//切换炮
    public static string MAIN_WAVE_LOOP = "WaveBackground";//水面波动循环声音
}
