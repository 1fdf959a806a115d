/*
 * Game themes, compared by number with UserBaseInfoControl.getThemeId(): theme 0 is the beginner
 * theme (the normal track); any other id is the beach theme.
 */
public enum ThemeObject
{
    新手主题 = 0,
}
