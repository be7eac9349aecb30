/*
 * Handles tool toggles in the tower defense panel. Selecting a tool shows its description and,
 * after a diamond cost confirmation unless a stored preference skips it, asks GameLogic to use the
 * tool. Success makes it the scene manager's current tool. A cancel, too few diamonds, an error or
 * an E_TowerDefenseUseToolComplete event unchecks the toggle and hides the description.
 */
using System;
using FrameWork.Event;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class TowerDefenseToolPanel : UIMonoBehaviour
{
    public UILabel ToolDescLabel;

    private UIToggle _toggle;

    protected void OnShow()
    {
        ToolDescLabel.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        EventManager.RegisterEventHandler<E_TowerDefenseUseToolComplete>(OnTowerDefenseUseToolComplete);
    }

    private void OnDisable()
    {
        EventManager.RemoveEventHandler<E_TowerDefenseUseToolComplete>(OnTowerDefenseUseToolComplete);
    }

    public void OnToolToggled(UIToggle toggle)
    {
        // Only the checked state is handled here; an unchecked toggle returns at once.
        if (!toggle.value)
        {
            return;
        }

        // Stored so the completion event can uncheck the tool selected last.
        _toggle = toggle;

        Index index = _toggle.GetComponent<Index>();

        ToolDescLabel.gameObject.SetActive(true);

        ToolDescLabel.text = TowerDefenseUtils.GetToolDesc(index.index);

        // The cost for each tool index is read from the game table row with id 7.
        Table_Game db = Table_Game.getById(7);

        int diamond = db.getAssistUseDiamond_ByIndex(index.index);

        System.Action useImp = () =>
        {
            // The balance check uses the locally held diamond count. Too few diamonds and a failed
            // request both undo the selection.
            if (GameLogic.Diamond >= diamond)
            {
                GameLogic.Assist(index.index, (error) =>
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        Singleton<TowerDefenseSceneManager>.instance.curToolIndex = index.index;
                    }
                    else
                    {
                        EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error));
                        toggle.Set(false);
                        ToolDescLabel.gameObject.SetActive(false);
                    }
                });
            }
            else
            {
                Utils.CenterNotice("您当前钻石不足！");
                toggle.Set(false);
                ToolDescLabel.gameObject.SetActive(false);
            }
        };

        // An empty stored value shows a confirmation popup, where cancelling undoes the selection;
        // any other value uses the tool at once.
        if (PlayerPrefs.GetString("TowerDefenseAssistConfirm", "") == "")
        {
            EventManager.DispatchEvent(new E_PopUpConfirm("该操作需要花费" + diamond + "钻石，是否继续？（下次不再提示）", () =>
                                                                 {
                                                                     useImp();
                                                                 }, () =>
                                                                 {
                                                                     toggle.Set(false);
                                                                     ToolDescLabel.gameObject.SetActive(false);
                                                                 }));
        }
        else
        {
            useImp();
        }
    }

    private void OnTowerDefenseUseToolComplete(E_TowerDefenseUseToolComplete evt)
    {
        _toggle.Set(false);
        ToolDescLabel.gameObject.SetActive(false);
    }
}
