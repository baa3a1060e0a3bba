/// <summary>
/// A plain record of one weapon's settings, filled and read elsewhere, with no behaviour of its
/// own.
/// </summary>
public class WeaponData
{
    public string name;
    public string prefName;
    public GunType gunType;
    public int bulletCount;
    public float fireSpeed;
    public float reloadTime;
    public string reloadSoundName;
    public int unLockStageIndex;
    public float bounceAimReturnTimeValue;
    public float bounceAimValue;
}
