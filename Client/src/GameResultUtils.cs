/*
 * Connects the result dialog to server-side level actions. Each button callback calls a GameLogic
 * request with an error callback. A null or empty error means success and restarts play through
 * startLevel. Any other error shows a popup that includes the error code. The view-rank button
 * builds a rank key from the current game type, mode and level. It then opens the ranking screen
 * with the loaded records.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameResultUtils
{
    [InitOnLoad]
    static void Init()
    {
        // Sets the shared end-game routine: return to the normal gameplay scene, clear EnterGamed
        // and show the login UI. The failure dialog's exit button calls this same routine.
        GameLogic.EndGameCallback = () =>
        {
            Singleton<GameSceneManager>.instance.ChangeScene(GameSceneType.Normal_Gameplay, Vector3f.zero, string.Empty);
            GameLogic.EnterGamed = false;
            UIBehavior.ShowUI<PrivateLoginUIBehavior>();
        };
    }

    public static void GameSuccess(int evaluate, int score, int historyscore, int rank, string dataname1, string dataname2, System.Action startLevel)
    {
        GameResultUIBehavior.ShowSuccess(evaluate, score, historyscore, rank,
        () =>
        {
            // The next-level request reaches startLevel only when the error string is null or
            // empty.
            GameLogic.NextLevel(delegate (string error)
            {
                if (string.IsNullOrEmpty(error))
                {
                    startLevel();
                }
                else
                {
                    EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error, null, true));
                }
            });
        },
        () =>
        {
            GameLogic.RechallengeLevel(delegate (string error)
            {
                if (string.IsNullOrEmpty(error))
                {
                    startLevel();
                }
                else
                {
                    EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error, null, true));
                }
            });
        },
        () =>
        {
            // Packs type, mode and level into one key. For example, type 2, mode 1 and level 5
            // give 20000000 + 1000000 + 5 = 21000005.
            int rankType = GameLogic.CurGameType * 10000000 + GameLogic.CurMode * 1000000 + GameLogic.CurLevel;
            // This delegate ignores a null or empty error, so it only reacts to real failures.
            // Successful data arrives through the separate ranks callback.
            Action<string> failDelegate = delegate (string error)
            {
                if (!string.IsNullOrEmpty(error))
                {
                    EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error, null, true));
                }
            };
            GameLogic.LoadDynamicRank(rankType, failDelegate, delegate (List<DynamicRankFullPlayerData> ranks)
            {
                GameRankUIBehavior.Show(dataname1, dataname2, ranks);
            });
        });
    }


    public static void GameFail(string dataname1, string dataname2, System.Action startLevel)
    {
        GameResultUIBehavior.ShowFailed(()=>
        {
            GameLogic.RestartLevel(delegate (string error)
                {
                if (string.IsNullOrEmpty(error))
                    {
                        startLevel();
                    }
                    else
                    {
                        EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error, null, true));
                    }
                });
        },
        () =>
        {
            // Exiting after a failure calls the same routine that Init assigned, which leaves the
            // game scene.
            GameLogic.EndGameCallback();             
        },
        () =>
        {
            // Uses the same rank key formula as the success path, so both paths query the same
            // ranking.
            int rankType = GameLogic.CurGameType * 10000000 + GameLogic.CurMode * 1000000 + GameLogic.CurLevel;
            Action<string> failDelegate = delegate (string error)
            {
                if (!string.IsNullOrEmpty(error))
                {
                    EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error, null, true));
                }
            };
            GameLogic.LoadDynamicRank(rankType, failDelegate, delegate (List<DynamicRankFullPlayerData> ranks)
            {
                GameRankUIBehavior.Show(dataname1, dataname2, ranks);
            });
        });
    }

}
