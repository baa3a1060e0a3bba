using System.Collections;
using UnityEngine;

public class TntBombController : MonoBehaviour
{
    public bool isBomb;

    public void TntBomb()
    {
        StartCoroutine(Bomb());
    }

    // The blast kills the stage's live zombies and lasts about a second.
    IEnumerator Bomb()
    {
        isBomb = true;
        SoundManager.Instance.PlaySFX("std_tnt_bomb");
        foreach (ZombieMoveController zombie in Common.InGameController.stageController.zombieContainers)
        {
            zombie.isDie = true;
        }
        yield return new WaitForSeconds(1f);
        isBomb = false;
    }
}
