using System.Collections.Generic;

/// <summary>
/// The client's display side of logic components. GfxSystem is a [SingltonClass], so the client
/// part's InitOnLoad pass makes the one instance, which installs itself as GfxSystem.instance.
/// Only AttrOwner (1) and Creature (10) have display components here; other types get none.
/// </summary>
public class ClientGfxSystem : GfxSystem
{
    public override IComponentGfx createGfxComponent(int gfxComponentType, ObjectComponent component)
    {
        switch ((GfxComponentType)gfxComponentType)
        {
            case GfxComponentType.AttrOwnerGfx:
                return new AttrOwnerGfx((AttrOwner)component);
            case GfxComponentType.CreatureGfx:
                return new CreatureGfx((Creature)component);
        }
        return null;
    }
}

/// <summary>
/// Keeps the head board over the object (name and HP bar) in step with its attributes. The board
/// is bound by whoever shows the object; with none bound there is nothing to show.
/// </summary>
public class AttrOwnerGfx : IAttrOwnerGfx
{
    public HeadBoard headBoard;
    private AttrOwner _owner;

    public AttrOwnerGfx(AttrOwner owner)
    {
        _owner = owner;
    }

    public void OnAttrChanged(int changedAttrType)
    {
        if (headBoard == null)
            return;

        if (changedAttrType == (int)AttributeType.CurHp)
            ShowHp();
        else if (changedAttrType == (int)AttributeExtType.Name)
            headBoard.ShowNameBoard(_owner.Attrs.Get(AttributeTypeDef.Name), new List<string>(), new List<string>());
    }

    public void OnCombatAttrChanged(int changedCombatAttrType)
    {
        if (headBoard != null && changedCombatAttrType == (int)CombatAttrType.MaxHP)
            ShowHp();
    }

    private void ShowHp()
    {
        headBoard.ShowHp(_owner.Attrs.Get(AttributeTypeDef.CurHP), _owner.CombatAttrs.Get(CombatAttrTypeDef.MaxHP));
    }
}

/// <summary>
/// A dead creature's HP bar goes away.
/// </summary>
public class CreatureGfx : ICreatureGfx
{
    private Creature _creature;

    public CreatureGfx(Creature creature)
    {
        _creature = creature;
    }

    public void OnDie()
    {
        AttrOwnerGfx attrGfx = _creature.GetComponent<AttrOwner>().gfx as AttrOwnerGfx;
        if (attrGfx != null && attrGfx.headBoard != null)
            attrGfx.headBoard.HideHp();
    }
}
