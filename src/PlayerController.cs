/*
 * Holds the player's HP and passes shoot, reload and weapon-change input to the gun. Initialize
 * fills HP, resets the weapons from the user's choices and takes the camera turn speed from user
 * info. UpdatePlayerHp applies hits and heals, updates the in-game display, and in a match sends
 * each hit to the rival.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GunController gunController;
    public PlayerCameraController playerCameraController;
    public Camera playerCamera;
    public float currentHp;
    public float maxHp = 100f;

    public void Initialize()
    {
        currentHp = maxHp;
        gunController.DebugWeaponReset();
        playerCameraController.m_TurnSpeed = Common.mainUserInfo.cameraSpeed;
    }

    public void OnGameStart()
    {
        currentHp = maxHp;
    }

    public void OnShoot()
    {
        gunController.Fire();
    }

    public void ReloadBullet()
    {
        gunController.Reload();
    }

    public void ChangeWeapon()
    {
        gunController.ChangeWeapon();
        Common.InGameController.OnWeaponChangeTutorialClear();
    }

    // An HP zombie heals by hp; any other hits the player for hp.
    public void UpdatePlayerHp(float hp, ZombieType zombieType)
    {
        // Once HP is at or below zero, further hits and heals are ignored, so GameOver is called
        // only once until OnGameStart refills HP.
        if (currentHp <= 0)
        {
            return;
        }

        bool isDamage = zombieType != ZombieType.Zombie_Bonus_HP;
        // Damage may take HP below zero (10 HP hit for 25 gives -15); a heal is capped at maxHp
        // (90 plus 25 gives 100).
        currentHp = isDamage ? currentHp - hp : Mathf.Min(currentHp + hp, maxHp);
        Common.InGameController.UpdateHp(currentHp, false, isDamage);
        if (isDamage && GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            // Sent as whole numbers, truncated toward zero.
            Common.InGameController.SendPlayerHit((int)hp, (int)currentHp);
        }

        if (currentHp <= 0)
        {
            Common.InGameController.GameOver();
        }
    }
}
