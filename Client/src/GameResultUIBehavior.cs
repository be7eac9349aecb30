/*
 * A result dialog that works in two modes. ShowSuccess and ShowFailed both call the same OnShowImp
 * with a leading bool. That bool decides how the rest of the arguments are read. The dialog plays
 * a success or failure sound and fills in the score fields on success. It stores the action
 * callbacks that its buttons later call.
 */
using System;
using UnityEngine;

public class GameResultUIBehavior:UIBehavior
{
    public UISelectedObjects       SuccessSelect;

    public UISprite EvaluateIcon;
    public UILabel ScoreLabel;
    public UILabel HistoryScoreLabel;
    public UILabel RankLabel;



    AudioSource m_AudioSource;
    /// <summary>
    /// Adds the AudioSource the first time it is needed and reuses it after that. OnHideImp uses it
    /// to stop any sound that is still playing.
    /// </summary>
    AudioSource GetAudioSource()
    {
        if (m_AudioSource == null)
        {
            m_AudioSource = gameObject.AddComponent<AudioSource>();
        }
        return m_AudioSource;
    }

    public static void ShowSuccess(int evaluate, int score, int historyscore, int rank, Action nextLevelCallback, Action resetLevelCallback, Action viewRankCallback)
    {
        // Success layout: [true, evaluate, score, historyscore, rank, next, reset, viewRank].
        // OnShowImp reads these by the same indexes.
        ShowUIImp<GameResultUIBehavior>(true, evaluate, score, historyscore, rank, nextLevelCallback, resetLevelCallback, viewRankCallback);
    }

    public static void ShowFailed(Action restartLevelCallback, Action exitCallback, Action viewRankCallback)
    {
        // Failure layout: [false, restart, exit, viewRank]. The callback indexes shift compared
        // with success.
        ShowUIImp<GameResultUIBehavior>(false, restartLevelCallback, exitCallback, viewRankCallback);
    }

    Action m_nextLevelCallback;
    Action m_resetLevelCallback;
    Action m_restartLevelCallback;
    Action m_exitCallback;
    Action m_rankCallback;

    protected override void OnShowImp(params object[] args)
    {
        bool IsSuccess = (bool)args[0];

        SuccessSelect.active = IsSuccess;

        if (IsSuccess)
        {
            GetAudioSource().PlayOneShot(ResUtils.Load<AudioClip>("Game/Common/success"));
            // The sprite name is built from the evaluate grade. For example, evaluate 3 gives
            // "evaluate_3".
            EvaluateIcon.spriteName = "evaluate_" + (int)args[1];
            ScoreLabel.text         = ((int)args[2]).ToString();
            HistoryScoreLabel.text  = ((int)args[3]).ToString();
            int rank = (int)args[4];
            // A rank of -1 shows fixed text instead of a number. Any other rank is zero-based, so
            // 0 is shown as 1.
            if (rank == -1)
            { RankLabel.text = "一千名以后"; }
            else
            {
                RankLabel.text = (rank + 1).ToString();
            }

            m_nextLevelCallback = (System.Action)args[5];
            m_resetLevelCallback = (System.Action)args[6];
            m_rankCallback = (System.Action)args[7];
        }
        else
        {
            GetAudioSource().PlayOneShot(ResUtils.Load<AudioClip>("Game/Common/fail"));
            // Only the callbacks for the current mode are assigned. Callbacks from the other mode
            // keep whatever values they had from an earlier showing.
            m_restartLevelCallback = (System.Action)args[1];
            m_exitCallback = (System.Action)args[2];
            m_rankCallback = (System.Action)args[3];
        }
    }

    protected override void OnHideImp()
    {
        GetAudioSource().Stop();
    }


    /// <summary>
    /// Unlike the other buttons, this one does not hide the dialog, so the ranking opens while the
    /// result dialog stays up.
    /// </summary>
    public void OnBtnRank()
    {
        m_rankCallback();
    }

    public void OnBtnNextLevel()
    {
        Hide();
        m_nextLevelCallback();
    }

    public void OnBtnResetLevel()
    {
        Hide();
        m_resetLevelCallback();
    }


    public void OnBtnRestartLevel()
    {
        Hide();
        m_restartLevelCallback();
    }

    public void OnBtnExit()
    {
        Hide();
        m_exitCallback();
    }
}
