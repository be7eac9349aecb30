/*
 * Holds an object's two attribute packets: base attributes in Attrs and combat attributes in
 * CombatAttrs. The class registers itself as a logic-object component at load and creates its
 * graphics component in Start. SetAttr writes to the base packet, then notifies the owning
 * object's handlers, the gfx component and the global EventManager, in that order. SetAttr relies
 * on gfx, so Start must already have run.
 */
using FrameWork;
using hcore;
using UnityEngine;

/// <summary>
/// Component type AttrOwner (2) must stay fixed, because serialized data refers to it.
/// </summary>
[ComponentType((int)ComponentType.AttrOwner)]
public class AttrOwner : ObjectComponent//这个类已经参与序列化不能删掉
{
    #region
    [InitOnLoad]
    static void InitOnLoad()
    {
        LogicObjectManager.RegistryComponent<AttrOwner>();
    }
    #endregion

    #region 网络配置的无编译成员

    [ProtoMember(1, false, false)]
    protected Packet _attrs = new Packet();
    [ProtoMember(2, false, false)]
    protected Packet _combatAttrs = new Packet();
    #endregion

    public override void Start()
    {
        _gfx = GfxSystem.instance.createGfxComponent((int)GfxComponentType.AttrOwnerGfx, this);
    }

    public IAttrOwnerGfx gfx
    {
        get
        {
            return (IAttrOwnerGfx)_gfx;
        }
    }

    public Packet Attrs
    {
        get { return _attrs; }
    }

    public Packet CombatAttrs
    {
        get { return _combatAttrs; }
    }

    public void SetAttr<T>(Dummy<T> dummy, T v)
    {
        Attrs.Set(dummy, v);
        // dummy(v) only yields the attribute's numeric id, because the typed key lambdas ignore
        // their argument; the same id goes into both events and the gfx call.
        logicObject.DispatchEvent(new E_AttrChanged(logicObjectId, dummy(v)));
        gfx.OnAttrChanged(dummy(v));
        EventManager.DispatchEvent(new E_AttrChanged(logicObjectId, dummy(v)));
    }
}
