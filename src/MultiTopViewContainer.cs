/*
 * Runs the match countdown and keeps one display slot per player, found by position: the nth id
 * added uses the child named Player plus n. Init resets the timer and the slots, adding the local
 * player first and then each rival, so it must run before any update. When time runs out, the end
 * action receives false, false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The match's timer and a slot for each player: name, HP and score.
public class MultiTopViewContainer : TopViewTimer
{
    Action<bool, bool> onEnd;
    /// <summary>
    /// Parallel lists: a player's score sits at the same index as their id, and that index also
    /// picks the slot child.
    /// </summary>
    readonly List<string> playerIds = new List<string>();
    readonly List<int> playerScores = new List<int>();

    public void Init(Action<bool, bool> onEnd)
    {
        this.onEnd = onEnd;
        ResetTimer(GameDataBase.GetInstance().multiPlayTime);

        playerIds.Clear();
        playerScores.Clear();
        AddSlot(NetworkManager.Instance.myPlayer.DisplayName, (int)Common.InGameController.playerController.currentHp);
        for (int i = 0; i < NetworkManager.Instance.rivalPlayer.Length; i++)
        {
            AddSlot(NetworkManager.Instance.rivalPlayer[i].DisplayName, (int)Common.rivalUserInfo[i].currentHP);
        }
    }

    void AddSlot(string id, int hp)
    {
        playerIds.Add(id);
        playerScores.Add(0);
        Slot(id).Find("NameLabel").GetComponent<UILabel>().text = id;
        Slot(id).Find("HPLabel").GetComponent<UILabel>().text = hp.ToString();
        Slot(id).Find("ScoreLabel").GetComponent<UILabel>().text = "0";
    }

    Transform Slot(string id)
    {
        // Ids must be ones Init added.
        return transform.Find("Player" + playerIds.IndexOf(id));
    }

    public void PauseTimmer()
    {
        isTimer = false;
    }

    protected override void OnTimeOver()
    {
        onEnd(false, false);
    }

    public void UpdatePlayerHP(string id, int damage, int hp)
    {
        // HP below zero is shown as 0.
        Slot(id).Find("HPLabel").GetComponent<UILabel>().text = Mathf.Max(hp, 0).ToString();
    }

    public void UpdatePlayerScorePlus(string id, int score)
    {
        int index = playerIds.IndexOf(id);
        // Scores accumulate, so +10 then +5 shows 15.
        playerScores[index] += score;
        Slot(id).Find("ScoreLabel").GetComponent<UILabel>().text = playerScores[index].ToString();
    }

    public void UpdateDisconnectedPlayerHP(string id)
    {
        // A player who left or dropped shows 0 HP.
        UpdatePlayerHP(id, 0, 0);
    }
}
