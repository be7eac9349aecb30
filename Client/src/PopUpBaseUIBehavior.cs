/// <summary>
/// Base class for queued pop-ups, plus the manager that wires pop-up event types to them. Each
/// PopUpBaseUIBehavior reports its own hide to PopUpMsgManager, which lets the manager release the
/// current message. Its virtual ShowPopUp is the fallback used when an entry has no show method.
/// PopUpManager registers five event types with PopUpMsgManager: four target MessageBoxUIBehavior
/// by its type name and one targets the UI named "MagicTowerMessageBox". The show methods passed in
/// turn each event into a ShowMessageBox call with localized title and button labels.
/// </summary>
public class PopUpBaseUIBehavior : UIBehavior
{
    public virtual void ShowPopUp(E_PopUpBase evt)
    {
    }

    /// <summary>
    /// Overrides must call base, as MessageBoxUIBehavior does, or the manager keeps treating this
    /// pop-up's message as current.
    /// </summary>
    protected override void OnHideImp()
    {
        PopUpMsgManager.instance.OnHide(this);
    }
}

public class PopUpManager : BaseManager<PopUpManager>
{
    /// <summary>
    /// Needs PopUpMsgManager.instance to exist already. Each event type can be registered once;
    /// RegisterPopupMsgEntery logs and ignores a repeat.
    /// </summary>
    public PopUpManager()
    {
        //公告
        PopUpMsgManager.instance.RegisterPopupMsgEntery<E_PopUpConfirm>(typeof(MessageBoxUIBehavior).Name, ShowPopUpConfirm);
        // Notices reuse ShowPopUpConfirm, which picks its branch from the event's runtime type.
        PopUpMsgManager.instance.RegisterPopupMsgEntery<E_PopUpNotice>(typeof(MessageBoxUIBehavior).Name, ShowPopUpConfirm);

        //倒计时
        PopUpMsgManager.instance.RegisterPopupMsgEntery<E_PopUpCountDownConfirm>(typeof(MessageBoxUIBehavior).Name, ShowPopUpCountDownConfirm);
        PopUpMsgManager.instance.RegisterPopupMsgEntery<E_PopUpCountDownRequest>(typeof(MessageBoxUIBehavior).Name, ShowPopUpCountDownRequest);

        // ShowPopUpConfirm casts the behavior loaded under this name to MessageBoxUIBehavior, so
        // that UI must carry that type.
        PopUpMsgManager.instance.RegisterPopupMsgEntery<E_MagicTowerPopUpConfirm>("MagicTowerMessageBox", ShowPopUpConfirm);
    }

    private void ShowPopUpConfirm(PopUpBaseUIBehavior b, ModuleEvent moduleEvent)
    {
        // An event matching none of the three IsInstance checks shows nothing.
        if (moduleEvent.IsInstance<E_PopUpConfirm>())
        {
            var messageBoxUiBehavior = (MessageBoxUIBehavior)b;
            // With neither callback set, only a confirm button appears, and its callback is the
            // null OnOk, so it just closes the box.
            E_PopUpConfirm evt = moduleEvent as E_PopUpConfirm;
            //公告
            if (evt.OnOk == null && evt.OnCancel == null)
            {
                //分别表示标题 内容  确定按钮标题 回调 取消按钮 回调 左右按钮标题和回调 按钮是对应3个按钮 默认为左中右对应 123
                messageBoxUiBehavior.ShowMessageBox(StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_notice),
                                                    evt.Content,
                                                    StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_confirm),
                                                    evt.OnOk);
            }
            else
            {
                // With either callback set, button 1 is cancel and button 2 is confirm; a missing
                // callback leaves its button closing the box and doing nothing else.
                messageBoxUiBehavior.ShowMessageBox(StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_notice),
                                                    evt.Content,
                                                    StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_cancel),
                                                    evt.OnCancel,
                                                    StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_confirm),
                                                    evt.OnOk);
            }
        }
        else if (moduleEvent.IsInstance<E_PopUpNotice>())
        {
            var messageBoxUiBehavior = (MessageBoxUIBehavior)b;
            E_PopUpNotice evt = moduleEvent as E_PopUpNotice;
            // A notice shows a single confirm button that runs evt.Callback.
            messageBoxUiBehavior.ShowMessageBox(StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_notice),
                                                evt.Content,
                                                StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_confirm),
                                                evt.Callback);
        }
        else if (moduleEvent.IsInstance<E_MagicTowerPopUpConfirm>())
        {
            var messageBoxUiBehavior = (MessageBoxUIBehavior)b;
            // Same button layout rules as the E_PopUpConfirm branch above.
            E_MagicTowerPopUpConfirm evt = moduleEvent as E_MagicTowerPopUpConfirm;
            //公告
            if (evt.OnOk == null && evt.OnCancel == null)
            {
                //分别表示标题 内容  确定按钮标题 回调 取消按钮 回调 左右按钮标题和回调 按钮是对应3个按钮 默认为左中右对应 123
                messageBoxUiBehavior.ShowMessageBox(StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_notice),
                                                    evt.Content,
                                                    StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_confirm),
                                                    evt.OnOk);
            }
            else
            {
                messageBoxUiBehavior.ShowMessageBox(StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_notice),
                                                    evt.Content,
                                                    StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_cancel),
                                                    evt.OnCancel,
                                                    StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_confirm),
                                                    evt.OnOk);
            }
        }
    }

    private void ShowPopUpCountDownConfirm(PopUpBaseUIBehavior b, ModuleEvent moduleEvent)
    {
        if (moduleEvent.IsInstance<E_PopUpCountDownConfirm>())
        {
            var messageBoxUiBehavior = (MessageBoxUIBehavior)b;
            E_PopUpCountDownConfirm evt = moduleEvent as E_PopUpCountDownConfirm;
            // The countdown goes on button 1, the cancel button, and is configured before
            // ShowMessageBox runs.
            messageBoxUiBehavior.CountDownButtons[0].CountDownTextId = StrDictionaryId.str_PopUpMsg_cancel_count;
            messageBoxUiBehavior.CountDownButtons[0].CountDown = evt.Count;
            messageBoxUiBehavior.CountDownButtons[0].OnCountDownComplete = () =>
                                                                           {
                                                                               // On expiry the box hides first and OnCancel runs
                                                                               // after. Clicking the cancel button runs OnCancel
                                                                               // first and then hides.
                                                                               messageBoxUiBehavior.Hide();
                                                                               if (evt.OnCancel != null)    evt.OnCancel();
                                                                           };

            //分别表示标题 内容  确定按钮标题 回调 取消按钮 回调 左右按钮标题和回调 按钮是对应3个按钮 默认为左中右对应 123
            messageBoxUiBehavior.ShowMessageBox(StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_notice),
                                                evt.Content,
                                                StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_cancel),
                                                evt.OnCancel,
                                                StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_confirm),
                                                evt.OnOk);
        }
    }

    private void ShowPopUpCountDownRequest(PopUpBaseUIBehavior b, ModuleEvent moduleEvent)
    {
        if (moduleEvent.IsInstance<E_PopUpCountDownRequest>())
        {
            var messageBoxUiBehavior = (MessageBoxUIBehavior)b;
            E_PopUpCountDownRequest evt = moduleEvent as E_PopUpCountDownRequest;
            // Same countdown wiring as the confirm case, but the labels are refuse and accept, and
            // a timeout refuses through OnCancel.
            messageBoxUiBehavior.CountDownButtons[0].CountDownTextId = StrDictionaryId.str_PopUpMsg_refuse_count;
            messageBoxUiBehavior.CountDownButtons[0].CountDown = evt.Count;
            messageBoxUiBehavior.CountDownButtons[0].OnCountDownComplete = () =>
                                                                           {
                                                                               messageBoxUiBehavior.Hide();
                                                                               if (evt.OnCancel != null)    evt.OnCancel();
                                                                           };
            //分别表示标题 内容  确定按钮标题 回调 取消按钮 回调 左右按钮标题和回调 按钮是对应3个按钮 默认为左中右对应 123
            messageBoxUiBehavior.ShowMessageBox(StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_notice),
                                                evt.Content,
                                                StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_refuse),
                                                evt.OnCancel,
                                                StrDictionary.GetStr(StrDictionaryId.str_PopUpMsg_accept),
                                                evt.OnAccept);
        }
    }
}
