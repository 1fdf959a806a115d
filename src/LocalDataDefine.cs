/*
 * Holds the string keys used to store user save data and a first-play flag.
 */
using UnityEngine;

public class LocalDataDefine
{
    public static string LOCAL_KEY_USER_SAVEDATA        = "SaveData"        ;
    public static string LOCAL_KEY_USER_ISFIRSTPLAY     = "IsFirstPlay"     ;

    public LocalDataDefine()
    {}
}
