/*
 * Tracks bullets for the two weapon slots. Firing spends a bullet and starts a reload when the
 * magazine empties. A reload runs as a coroutine that refills all at once, or one shell at a time
 * for a shotgun. Switching weapons cancels any reload. The equipped slot lives in
 * GameManager.Instance.gameEquipGunIndex, shared with the rest of the game, and every count change
 * is pushed to the in-game controller's display. DebugWeaponReset fills the slots from the user's
 * chosen weapons and must run before Fire or Reload read them.
 */
using System.Collections;
using UnityEngine;

public class GunController : MonoBehaviour
{
    /// <summary>
    /// Slots 0 and 1; remainBulletCount holds the bullets left in the slot with the same index.
    /// </summary>
    public WeaponData[] userCurrentWeapon = new WeaponData[2];
    public int[] remainBulletCount = new int[2];
    public GunType equipGunType;
    public bool isWeaponReload;
    public bool isShotGunReload;

    public WeaponData GetEquipWeaponData()
    {
        return userCurrentWeapon[GameManager.Instance.gameEquipGunIndex];
    }

    // One bullet of the equipped weapon; none is used while the magazine is infinite.
    public void Fire()
    {
        int index = GameManager.Instance.gameEquipGunIndex;
        WeaponData weaponData = GetEquipWeaponData();
        // No shot while any reload runs or with an empty magazine, so a shell-by-shell reload
        // cannot be cut short by firing.
        if (isWeaponReload || remainBulletCount[index] <= 0)
        {
            return;
        }

        if (!GameManager.Instance.isGetInfinitiMagazine)
        {
            // With the infinite magazine the count never drops, so firing never triggers the
            // reload below.
            remainBulletCount[index]--;
        }
        SoundManager.Instance.PlaySFX(weaponData.prefName);
        Common.InGameController.UpdateWeaponBulletCount(index, remainBulletCount[index], weaponData.bulletCount);

        if (weaponData.gunType == GunType.SR)
        {
            // A sniper rifle's aim point is set to 1 + bounceAimValue on each shot; a value of 0.3
            // scales it to 1.3.
            Common.InGameController.aimPointSR.transform.localScale = Vector3.one * (1 + weaponData.bounceAimValue);
        }

        // The last bullet starts a reload at once.
        if (remainBulletCount[index] <= 0)
        {
            Reload();
        }
    }

    public void Reload()
    {
        int index = GameManager.Instance.gameEquipGunIndex;
        // Does nothing while a reload runs or when the magazine is already full.
        if (isWeaponReload || remainBulletCount[index] >= userCurrentWeapon[index].bulletCount)
        {
            return;
        }

        StartCoroutine(ReloadWeapon(index));
    }

    // A shotgun loads one shell per reloadTime; the others fill up after reloadTime.
    IEnumerator ReloadWeapon(int index)
    {
        WeaponData weaponData = userCurrentWeapon[index];
        isWeaponReload = true;
        isShotGunReload = weaponData.gunType == GunType.ShotGun;
        SoundManager.Instance.PlaySFX(weaponData.reloadSoundName);
        // do-while guarantees at least one wait. A shotgun keeps looping until full or until
        // StopShotGunReload clears isShotGunReload, so going from 2 of 6 shells takes four waits.
        do
        {
            yield return new WaitForSeconds(weaponData.reloadTime);
            remainBulletCount[index] = weaponData.gunType == GunType.ShotGun ? remainBulletCount[index] + 1 : weaponData.bulletCount;
            Common.InGameController.UpdateWeaponBulletCount(index, remainBulletCount[index], weaponData.bulletCount);
        }
        while (isShotGunReload && remainBulletCount[index] < weaponData.bulletCount);

        isWeaponReload = false;
        isShotGunReload = false;
    }

    public void ChangeWeapon()
    {
        // Any reload is cancelled first, and the cancelled slot keeps the bullets it had.
        StopReloadWeapon();
        // 1 - index toggles between slots 0 and 1.
        GameManager.Instance.gameEquipGunIndex = 1 - GameManager.Instance.gameEquipGunIndex;
        equipGunType = GetEquipWeaponData().gunType;
        Common.InGameController.SelectWeapon(GameManager.Instance.gameEquipGunIndex);
    }

    public void ResetRemainBulletCount()
    {
        for (int i = 0; i < userCurrentWeapon.Length; i++)
        {
            remainBulletCount[i] = userCurrentWeapon[i].bulletCount;
            Common.InGameController.UpdateWeaponBulletCount(i, remainBulletCount[i], userCurrentWeapon[i].bulletCount);
        }
    }

    public void ResetRemainBulletCountBonusMagazine()
    {
        ResetRemainBulletCount();
    }

    public void StopReloadWeapon()
    {
        // Ends every coroutine on this component, which here are only reloads. The flags are then
        // cleared by hand because the coroutine's own clean-up never runs.
        StopAllCoroutines();
        isWeaponReload = false;
        isShotGunReload = false;
    }

    // Ends a shell-by-shell reload once the shell in hand is loaded.
    public IEnumerator StopShotGunReload()
    {
        // Clearing the flag lets the running loop end after its current wait. A caller can yield
        // on this until that shell is in, and with no reload running it finishes at once.
        isShotGunReload = false;
        while (isWeaponReload)
        {
            yield return null;
        }
    }

    public void DebugWeaponReset()
    {
        StopReloadWeapon();
        for (int i = 0; i < userCurrentWeapon.Length; i++)
        {
            // currentWeapons holds weapon-table indexes. The equipped slot then goes back to 0 and
            // both magazines are filled.
            userCurrentWeapon[i] = GameDataBase.GetInstance().weaponDatase[Common.mainUserInfo.currentWeapons[i]];
        }
        GameManager.Instance.gameEquipGunIndex = 0;
        equipGunType = userCurrentWeapon[0].gunType;
        ResetRemainBulletCount();
    }
}
