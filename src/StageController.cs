/*
 * Keeps one stage's run state: zombies left to create and those placed, the start and end flags,
 * the tutorial flag and the match's shared boss HP. Init must run before each round, since it
 * resets the flags, refills the count, takes boss HP from multiBossHP and revives the boss.
 * BossShoot keeps the boss HP in step across players: local hits subtract and are sent, and
 * received hits overwrite it with the sender's value.
 */
using System.Collections.Generic;
using UnityEngine;

// The root of a stage prefab.
public class StageController : MonoBehaviour
{
    public StageData stageData;
    public int zombieCreateCount;
    public List<ZombieMoveController> zombieContainers = new List<ZombieMoveController>();
    public bool isStart;
    public bool isTutorial;
    public bool isMultiEndGame;
    public TntBombController tntBombController;
    public ZombieMoveController bossZombieContainer;
    public int bossHP;

    public void Init(StageData stageData)
    {
        this.stageData = stageData;
        zombieCreateCount = stageData.zombieCount;
        isStart = false;
        isMultiEndGame = false;
        // The tutorial runs only on stage index 0, in Single mode, until the user has cleared it.
        isTutorial = stageData.index == 0 && GameManager.Instance.gamePlayMode == GamePlayMode.Single && !Common.mainUserInfo.isClearStageTuto;
        bossHP = GameDataBase.GetInstance().multiBossHP;
        bossZombieContainer.isDie = false;
        bossZombieContainer.gameObject.SetActive(true);
    }

    public void GameStart()
    {
        isStart = true;
    }

    public void isStageTutorialClear()
    {
        isTutorial = false;
    }

    public void DestroyBoss()
    {
        bossZombieContainer.isDie = true;
        bossZombieContainer.gameObject.SetActive(false);
        // Killing the boss stops the round and marks the match ended.
        isStart = false;
        isMultiEndGame = true;
    }

    public void DestroyBarricade()
    {
        // The child is found by the name Barricade, so it must still exist when this is called.
        Destroy(transform.Find("Barricade").gameObject);
    }

    public void DestroyMiniGame()
    {
        Destroy(transform.Find("MiniGame").gameObject);
    }

    // A received hit (isRecv) takes the sender's boss HP; a local one is sent on.
    public void BossShoot(bool isHeadShot, int damage, int bossHP, bool isRecv)
    {
        if (bossZombieContainer.isDie)
        {
            return;
        }

        // Overwriting rather than subtracting keeps both sides on one figure. A local 500 hit for
        // 20 gives 480, which is sent; a received 470 then sets 470.
        if (isRecv)
        {
            this.bossHP = bossHP;
        }
        else
        {
            this.bossHP -= damage;
            Common.InGameController.SendHitBoss(damage, this.bossHP);
        }

        int multiBossHP = GameDataBase.GetInstance().multiBossHP;
        // The shown HP never goes below 0 and is measured against the full multiBossHP.
        Common.InGameController.UpdateBossHP(Mathf.Max(this.bossHP, 0), multiBossHP);
        if (this.bossHP <= 0)
        {
            // Marked dead so later hits, local or received, return at the first check and
            // GameClear runs once.
            bossZombieContainer.isDie = true;
            Common.InGameController.GameClear();
        }
    }
}
