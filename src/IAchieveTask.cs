/*
 * Marker of the achievement logic (AchieveTask); nothing is called through it.
 */
public interface IAchieveTask
{
}
