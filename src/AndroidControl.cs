/*
 * Bridge to the Android side of the game. On this build it only holds the callback type that ad
 * results come back through (GameView reads it with "using static AndroidControl"); the calls
 * themselves go through AdControl.
 */

public class AndroidControl
{
    /// <summary>
    /// 广告回调
    /// </summary>
    public delegate void Callback();
}
