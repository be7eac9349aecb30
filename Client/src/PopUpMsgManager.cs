/*
 * Shows pop-up messages one at a time. Each registered event type maps to a PopMsgEntry holding
 * its UI name and show method. Incoming events are queued, or shown at once when marked
 * immediately, after the current message is pushed back to the head of the queue. An entry's UI
 * behavior is loaded on first use and cached. Hiding a pop-up releases the current message through
 * OnHide, the queue goes to UpdatePopupMsgs on a repeating timer, and ClearPopupMsgs cancels
 * everything still waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PopUpMsgManager : MonoBehaviour
{
    /// <summary>
    /// One entry per event type. Registration uses the name constructor, so uiBehavior stays null
    /// until ShowPopUp first loads it.
    /// </summary>
    private class PopMsgEntry
    {
        public string uiBehaviorName;
        public PopUpBaseUIBehavior uiBehavior;
        public Action<PopUpBaseUIBehavior, ModuleEvent> showMethod;

        public PopMsgEntry(PopUpBaseUIBehavior uiBehavior, Action<PopUpBaseUIBehavior, ModuleEvent> showMethod)
        {
            this.uiBehavior = uiBehavior;
            this.showMethod = showMethod;
        }

        public PopMsgEntry(string uiBehaviorName, Action<PopUpBaseUIBehavior, ModuleEvent> showMethod)
        {
            this.uiBehaviorName = uiBehaviorName;
            this.showMethod = showMethod;
        }


        public void ShowPopUp(E_PopUpBase evt)
        {
            Action show = () =>
                          {
                              // An explicit showMethod takes precedence over the behavior's
                              // virtual ShowPopUp.
                              if (showMethod != null)
                              {
                                  showMethod(uiBehavior, evt);
                              }
                              else
                              {
                                  uiBehavior.ShowPopUp(evt);
                              }
                          };

            if (uiBehavior != null)
            {
                show();
            }
            else
            {
                // The loaded behavior is cached in this entry, so later events of this type skip
                // loading.
                UIBehavior.LoadUI(uiBehaviorName, (b) =>
                                                  {
                                                      uiBehavior = (PopUpBaseUIBehavior)b;
                                                      show();
                                                  });
            }
        }
    }

    public static PopUpMsgManager instance
    {
        get { return _instance; }
    }

    private Dictionary<Type, PopMsgEntry> m_PopupMsgEntries = new Dictionary<Type, PopMsgEntry>();

    private LinkedList<ModuleEvent> popupMsgs = new LinkedList<ModuleEvent>();
    private ModuleEvent curPopupMsg = null;
    private static PopUpMsgManager _instance;

    private SimpleTimer updatePopupMsgTimer = new SimpleTimer(0.2f, true);

    /// <summary>
    /// Unity creates the component; the constructor records it as the singleton, and Awake keeps
    /// its GameObject across scene loads.
    /// </summary>
    private PopUpMsgManager()
    {
        _instance = this;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void RegisterPopupMsgEntery<T>(string uiBehaviorName, Action<PopUpBaseUIBehavior, ModuleEvent> showMethod) where T : ModuleEvent
    {
        if (m_PopupMsgEntries.ContainsKey(typeof(T)))
        {
            GameLog.Error("RegisterOtherPopupMsgEntery type=" + typeof(T) + " has registered");
            return;
        }

        m_PopupMsgEntries.Add(typeof(T), new PopMsgEntry(uiBehaviorName, showMethod));
        // Every registered type is routed to HandlePopUpEvent, which treats the event as an
        // E_PopUpBase.
        EventManager.RegisterModuleEventHandler<T>(HandlePopUpEvent);
    }

    private void HandlePopUpEvent(ModuleEvent evt)
    {
        // The handling is deferred through MainLogic.Instance.Post instead of running inside the
        // event handler.
        MainLogic.Instance.Post(() =>
                                {
                                    E_PopUpBase popEvt = (evt as E_PopUpBase);
                                    if (popEvt.immediately) //如果需要立即执行，那么就隐藏之前的popup msg
                                    {
                                        if (curPopupMsg != null)
                                        {
                                            // The displaced message goes back to the head of the
                                            // queue, so it shows again before older ones. Example:
                                            // with A showing and queue [B], an immediate C leaves
                                            // queue [A, B] and C on screen.
                                            popupMsgs.AddFirst(curPopupMsg);
                                            PopMsgEntry curEntry = m_PopupMsgEntries[curPopupMsg.GetType()];
                                            if (curEntry.uiBehavior != null)
                                            {
                                                // Hiding can reach OnHide and null curPopupMsg,
                                                // which is reassigned right after.
                                                curEntry.uiBehavior.Hide();
                                            }
                                        }

                                        curPopupMsg = evt;
                                        m_PopupMsgEntries[curPopupMsg.GetType()].ShowPopUp(popEvt);
                                    }
                                    else
                                    {
                                        popupMsgs.AddLast(evt);
                                    }
                                });
    }

    void Update()
    {
        if (updatePopupMsgTimer.At())
        {
            UpdatePopupMsgs(popupMsgs);
        }
    }

    public void ClearPopupMsgs(bool hideShows)
    {
        //取消所有外部的popup msg, 不然永远收不到回调
        foreach (var popupMsg in popupMsgs)
        {
            // Only queued messages get OnCancel here, so each waiting requester gets an answer;
            // the message on screen is not cancelled.
            E_PopUpBase evt = popupMsg as E_PopUpBase;
            if (evt.OnCancel != null)
                evt.OnCancel();
        }

        popupMsgs.Clear();

        if (hideShows && curPopupMsg != null)
        {
            PopMsgEntry entry = m_PopupMsgEntries[curPopupMsg.GetType()];
            if (entry.uiBehavior != null)
                entry.uiBehavior.Hide();
        }
    }

    public void OnHide(PopUpBaseUIBehavior uiBehavior)
    {
        // Only a hide of the current message's own behavior releases it, so closing an unrelated
        // pop-up leaves curPopupMsg set.
        if (curPopupMsg != null && m_PopupMsgEntries[curPopupMsg.GetType()].uiBehavior == uiBehavior)
            curPopupMsg = null;
    }
}
