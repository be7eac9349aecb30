/*
 * Runs the tower defense HUD. It shows itself when the L2_GAME scene finishes loading with game
 * type 7. Each StartLevel call activates one of five scene variants, resets the timer, the tower
 * selection and the mode label, and dispatches the level-start event. Update refreshes elapsed
 * time and resources every frame and pauses time while help, mode or input dialogs are open.
 * Success and failure events, and the debug buttons, lead to result screens whose continue action
 * calls StartLevel(false).
 */
using System;
using System.Collections.Generic;
using FrameWork.Event;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class TowerDefenseGameUIBehavior : SingletonUIBehaviour<TowerDefenseGameUIBehavior>
{
    public UILabel CurLevelLabel;
    public UILabel CurResourceLabel;
    public UILabel DefenseTowerDescLabel;
    public UIContainer DefenseTowerContainer;
    public UILabel ModeLabel;
    public UILabel UsedTimeLabel;
    public UILabel DiamondCountLabel;

    private float _startTime;

    [InitOnLoad]
    static void Init()
    {
        // Registered from a static method marked InitOnLoad, so the check runs on scene switches
        // before any instance of the HUD exists.
        EventManager.RegisterEventHandler<E_SwitchSceneEnd>(delegate(E_SwitchSceneEnd evt)
        {
            if (Singleton<GameSceneManager>.instance.CurSceneId == (int)GameSceneManager.SceneType.L2_GAME &&
                GameLogic.CurGameType == 7)
            {
                UIBehavior.ShowUI<TowerDefenseGameUIBehavior>();
            }
        });
    }

    protected override void OnShowImp(params object[] args)
    {
        // Only this first start passes true to the level-start event; restarts from results, level
        // or mode changes pass false.
        StartLevel(true);

        Singleton<TowerDefenseSceneManager>.instance.SetCurTower(0);
    }

    private void StartLevel(bool startGame)
    {
        GameObject root = GameObject.Find("SceneRoot");
        // Levels cycle through Scene_0 to Scene_4; for example, level index 7 gives 7 % 5 = 2, so
        // only Scene_2 is active.
        for (int i = 0; i < 5; i++)
        {
            root.transform.Find("Scene_" + i).gameObject.SetActive(i == GameLogic.CurLevel%5);
        }

        EventManager.DispatchEvent(new E_TowerDefenseLevelStart(startGame));

        _startTime = Time.time;

        // CurLevel is zero-based, so the label shows it plus one.
        CurLevelLabel.text = (GameLogic.CurLevel + 1).ToString();

        SetTowerDesc(0);
        // The first tower's toggle is lit again, as the description and the level's current tower are.
        DefenseTowerContainer.GetComponentInChildren<UIToggle>().Set(true, false);

        // Modes 0 to 3 follow the list order in OnBtnSetMode; any other value keeps the previous
        // label text.
        if (GameLogic.CurMode == 0)
        {
            ModeLabel.text = "简单模式";
        }
        else if (GameLogic.CurMode == 1)
        {
            ModeLabel.text = "困难模式";
        }
        else if (GameLogic.CurMode == 2)
        {
            ModeLabel.text = "地狱模式";
        }
        else if (GameLogic.CurMode == 3)
        {
            ModeLabel.text = "噩梦模式";
        }

        // Items are built from the enabled tower ids, and each item receives its id unboxed from
        // the list data.
        DefenseTowerContainer.listData = Singleton<TowerDefenseSceneManager>.instance.enabledDefenseTowers;
        DefenseTowerContainer.initializeItem = (GameObject obj, object data) =>
        {
            DefenseTowerItem item = obj.GetComponent<DefenseTowerItem>();
            int towerId = (int)data;
            item.Init(towerId);
        };
        DefenseTowerContainer.Refresh();
    }

    private void Update()
    {
        // Elapsed seconds are shown as mm:ss: for example, 125 gives "02:05". Time.time follows
        // timeScale, so paused periods do not add to the count.
        int usedTime = (int)(Time.time - _startTime);
        UsedTimeLabel.text = (usedTime/60).ToString().PadLeft(2, '0') + ":" + (usedTime%60).ToString().PadLeft(2, '0');
        CurResourceLabel.text = Singleton<TowerDefenseSceneManager>.instance.curResource.ToString();
        DiamondCountLabel.text = GameLogic.Diamond.ToString();

        // timeScale is rewritten every frame, so a value set elsewhere holds only until this
        // component's next Update.
        if (UIBehavior.IsShow<HelpBoxUIBehavior>() || UIBehavior.IsShow<GameModeSettingUIBehavior>() || UIBehavior.IsShow<InputBoxUIBehavior>())
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    protected void OnShow()
    {
        // Drag and result handlers are attached on show and removed on hide, so they fire only
        // while the HUD is shown.
        TouchManager.On_Drag += OnDrag;

        EventManager.RegisterEventHandler<E_TowerDefenseLevelFailed>(OnTowerDefenseLevelFailed);
        EventManager.RegisterEventHandler<E_TowerDefenseLevelSuccess>(OnTowerDefenseLevelSuccess);
    }

    protected void OnHide()
    {
        TouchManager.On_Drag -= OnDrag;

        EventManager.RemoveEventHandler<E_TowerDefenseLevelFailed>(OnTowerDefenseLevelFailed);
        EventManager.RemoveEventHandler<E_TowerDefenseLevelSuccess>(OnTowerDefenseLevelSuccess);
    }

    public void OnDrag(GestureState state, Vector2 delta)
    {
        // The drag is reversed and divided by 30; a drag of (60, 0) moves the camera by (-2, 0).
        Singleton<TowerDefenseSceneManager>.instance.MoveCamera(-delta/30);
    }

    public void OnTowerToggled(Index index)
    {
        SetTowerDesc(index.index);

        Singleton<TowerDefenseSceneManager>.instance.SetCurTower(index.index);
    }

    private void SetTowerDesc(int index)
    {
        // The index is a position in enabledDefenseTowers and is turned into a tower id before the
        // table lookup.
        Table_DefenseTower db = Table_DefenseTower.getById(Singleton<TowerDefenseSceneManager>.instance.enabledDefenseTowers[index]);

        DefenseTowerDescLabel.text = TowerDefenseUtils.GetDesc(db);
    }

    private void OnTowerDefenseLevelFailed(E_TowerDefenseLevelFailed evt)
    {
        GameResultUtils.GameFail("剩余能源", "用时(秒)", () =>
        {
            StartLevel(false);
        });
    }

    private void OnTowerDefenseLevelSuccess(E_TowerDefenseLevelSuccess evt)
    {
        // The result carries whole elapsed seconds, the power source's remaining HP and its HP
        // rate as a truncated percent; for example, a rate of 0.456 gives 45.
        Creature powerSource = Singleton<TowerDefenseSceneManager>.instance.powerSource.logicObject.GetComponent<Creature>();
        int usedTime = (int)(Time.time - _startTime);
        GameLogic.EndLevel(usedTime, powerSource.HP, (int)(powerSource.CurHpRate*100), (error) =>
        {
            if (!string.IsNullOrEmpty(error))
            {
                EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error));
            }
        }, (evaluate, score, maxscore, maxrank) =>
        {
            GameResultUtils.GameSuccess(evaluate, score, maxscore, maxrank, "剩余能源", "用时(秒)", () =>
            {
                StartLevel(false);
            });
        });
    }

    public void OnBtnHide()
    {
        Time.timeScale = 0;
        UIBehavior.ShowUI<PrivateLoginUIBehavior>();
    }

    public void OnBtnSuccess()
    {
        // Sends fixed values through the same result flow that a real success uses.
        GameLogic.EndLevel(600, 500, 100, (error) =>
        {
            if (!string.IsNullOrEmpty(error))
            {
                EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error));
            }
        }, (evaluate, score, maxscore, maxrank) =>
        {
            GameResultUtils.GameSuccess(evaluate, score, maxscore, maxrank, "剩余能源", "用时(秒)", () =>
            {
                StartLevel(false);
            });
        });
    }

    public void OnBtnFail()
    {
        GameResultUtils.GameFail("剩余能源", "用时(秒)", () =>
        {
            StartLevel(false);
        });
    }

    public void OnBtnSetLevel()
    {
        EventManager.DispatchEvent(new E_ShowInputBox("输入", 4, (input) =>
        {
            int level = 0;
            // The entered number is one-based, so typing 3 sets level index 2 before the level
            // restarts.
            int.TryParse(input, out level);
            GameLogic.SetCurLevel(level - 1, (error) =>
            {
                if (string.IsNullOrEmpty(error))
                {
                    StartLevel(false);
                }
                else
                {
                    EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error));
                }
            });
        }, "请输入关数", true, () => { }));
    }


    public void OnBtnSetMode()
    {
        GameModeSettingUIBehavior.Show(GameLogic.CurMode,
            new List<string>(){"简单模式","困难模式","地狱模式","噩梦模式"},
            (mode) =>
            {
                // The level restarts only in the second callback, after the mode change is
                // accepted.
                GameLogic.SetMode(mode, (error) =>
                {
                    if (!string.IsNullOrEmpty(error))
                    {
                        EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error));
                    }
                }, (level) =>
                {
                    StartLevel(false);
                });
            }, () => { });
    }

    public void OnBtnDiamond()
    {
        EventManager.DispatchEvent(new E_PopUpNotice("请打开设置界面输入礼包码获得钻石！"));
    }

}
