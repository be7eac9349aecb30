/*
 * Checks the client framework rules that the jobs rely on, inside the one booted game that every
 * class in the BootedGame collection shares, so each test must undo whatever it registers. A
 * creature object is built, then damaged through the tower defense scene manager while object and
 * global handlers record the attribute and death events. A queue of popup boxes is stepped through
 * with taps on the message box buttons, and an input box is hidden directly. All input goes
 * through the static Send, Run, Tap and Wnd helpers of BootedGame.
 */
using System;
using System.Collections.Generic;
using Xunit;
using static BootedGame;

// Issue 5: the rules of the client framework the jobs rest on, in the booted game (BootedGame).
[Collection(BootedGame.Collection)]
public class ClientFrameworkTests
{
    /// <summary>
    /// Gives null while the message box is hidden, so a test can assert that the queue has emptied
    /// and the box has closed.
    /// </summary>
    static string BoxText => UIBehavior.IsShow<MessageBoxUIBehavior>() ? Wnd<MessageBoxUIBehavior>().m_TextLabel.text : null;

    // J36 (the head board that shows it: ClientJobTests.HeadBoardsFollowTheirCreature)
    [Fact]
    public void Creature_GetsTheClientGfx_HpChangesAreAnnounced_ZeroHpDies()
    {
        LogicObject obj = LogicObjectManager.instance.CreateLogicObject();
        AttrOwner attr = obj.AddComponent<AttrOwner>();
        Creature creature = obj.AddComponent<Creature>();
        Assert.IsType<AttrOwnerGfx>(attr.gfx);
        Assert.IsType<CreatureGfx>(creature.gfx);
        attr.CombatAttrs.Set(CombatAttrTypeDef.MaxHP, 100);

        var onObject = new List<int>();
        var global = new List<int>();
        int deaths = 0;
        obj.RegisterHandler<E_AttrChanged>(e => onObject.Add(e.attrType));
        obj.RegisterHandler<E_Die>(e => deaths++);
        Action<E_AttrChanged> onChanged = e => { if (e.objId == obj.id) global.Add(e.attrType); };
        EventManager.RegisterEventHandler(onChanged);
        try
        {
            attr.SetAttr(AttributeTypeDef.CurHP, 100);
            // Damage returns the HP left: 100 - 60 gives 40, which is not yet a death.
            Assert.Equal(40, TowerDefenseSceneManager.Damage(obj, 60));
            // 40 left of MaxHP 100 gives a rate of 0.4.
            Assert.Equal(0.4f, creature.CurHpRate);
            Assert.Equal(0, deaths);
            // 40 - 50 goes below zero, so HP stays at 0 and the creature dies exactly once.
            Assert.Equal(0, TowerDefenseSceneManager.Damage(obj, 50));
            Assert.True(creature.Die);
            Assert.Equal(1, deaths);
            int hp = (int)AttributeType.CurHp;
            // Three HP changes (the set to 100 and the two hits) come before the single death
            // change, all raised on the object itself.
            Assert.Equal(new[] { hp, hp, hp, (int)AttributeType.Die }, onObject);
            // The global handler filters on objId, so it should see the same sequence as the
            // object's own handlers.
            Assert.Equal(onObject, global);
        }
        finally
        {
            // The handler is removed in finally because the booted game outlives this test, and a
            // leftover handler would keep collecting events in later tests.
            EventManager.RemoveEventHandler(onChanged);
        }
    }

    // J25, and StrDictionary.ParseStr of "#id" on the box
    [Fact]
    public void PopUps_WaitTheirTurn_AnImmediateOneInterruptsAndRequeuesTheBoxOnScreen()
    {
        var calls = new List<string>();
        Send(new E_PopUpConfirm("first", () => calls.Add("ok first"), () => calls.Add("cancel first")));
        Send(new E_PopUpConfirm("second", () => calls.Add("ok second"), () => calls.Add("cancel second")));
        // Only the first popup appears; the second one waits in the queue behind it.
        Run(1);
        Assert.Equal("first", BoxText);
        // On a confirm box, Btn2 runs the ok callback and shows the next queued box, as the
        // recorded calls show ("ok first").
        Tap("MessageBoxUIBehavior/Buttons/Btn2");
        Assert.Equal("second", BoxText);

        // The third argument makes the notice immediate. It replaces "second" on screen at once,
        // and "#98" is resolved through the string table.
        Send(new E_PopUpNotice("#98", () => calls.Add("notice"), true));
        Run(0.1f);
        Assert.Equal(StrDictionary.GetStr(98), BoxText);
        // A notice has a single button, so the second button object is hidden.
        Assert.False(Wnd<MessageBoxUIBehavior>().Buttons[1].activeSelf);
        Tap("MessageBoxUIBehavior/Buttons/Btn1");
        // When the immediate notice closes, the interrupted box comes back rather than being lost.
        Assert.Equal("second", BoxText);
        // Btn1 on a confirm box runs its cancel callback, which gives "cancel second" in the list.
        Tap("MessageBoxUIBehavior/Buttons/Btn1");
        Assert.Null(BoxText);
        Assert.Equal(new[] { "ok first", "notice", "cancel second" }, calls);
    }

    // UIBehavior: OnHideImp runs inside Hide (here the input box's cancel), IsShow follows
    [Fact]
    public void Window_HideRunsOnHideImpAtOnce_IsShowFollowsShowAndHide()
    {
        bool cancelled = false;
        // The last argument is the cancel callback. Hide must call it synchronously, since the
        // next assertion runs without stepping the loop.
        Send(new E_ShowInputBox("title", 4, text => { }, "", false, () => cancelled = true));
        Assert.True(UIBehavior.IsShow<InputBoxUIBehavior>());
        Wnd<InputBoxUIBehavior>().Hide();
        Assert.True(cancelled);
        Assert.False(UIBehavior.IsShow<InputBoxUIBehavior>());
    }
}
