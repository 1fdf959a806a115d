/// <summary>
/// Plain record of a user's current weapon type, level and ID, plus the previous type and ID.
/// </summary>
public class UserWeaponInfo
{
    public int userID;
    public int weaponType;
    public int weaponLv;
    public int weaponID;
    public int lastWeaponType;
    public int lastWeaponID;
}
