/*
 * Gives a creature its serialized table id, a lazily resolved Table_Creature row, and read access
 * to its HP, MP, SP, level, name, sex and death flag. It needs an AttrOwner on the same object.
 * Current values come from that component's Attrs packet and maxima from its CombatAttrs packet.
 * Start subscribes to the object's E_Die event, which is forwarded to the graphics component it
 * creates.
 */
using System;
using hcore;
using FrameWork;

[ComponentType((int)ComponentType.Creature)]
public class Creature : ObjectComponent//这个类已经参与序列化不能删掉
{
	#region
    [InitOnLoad]
    static void InitOnLoad()
    {
        LogicObjectManager.RegistryComponent<Creature>();
    }
	#endregion
    
	#region 网络配置的无编译成员
    [ProtoMember(1, false, false)]
    protected Int32 _creatureId;
	#endregion

    private Table_Creature mTableCreature;
    
	#region 方法

    public override void Start()
    {
        // The E_Die handler calls gfx, so a death event that arrives before Start has created gfx
        // is not expected.
        logicObject.RegisterHandler<E_Die>(OnDie);
        _gfx = GfxSystem.instance.createGfxComponent((int)GfxComponentType.CreatureGfx, this);
    }
    #endregion

    public ICreatureGfx gfx
    {
        get
        {
            return (ICreatureGfx)_gfx;
        }
    }

    public Table_Creature tableCreature
    {
        get
        {
            // Only a found row is cached; if _creatureId has no row, getById returns null and the
            // lookup repeats on every access.
            if (mTableCreature == null)
            {
                mTableCreature = Table_Creature.getById(_creatureId);
            }
            return mTableCreature;
        }
    }

    public Packet Attrs
    {
        get { return GetComponent<AttrOwner>().Attrs; }
    }

    public Packet CombatAttrs
    {
        get { return GetComponent<AttrOwner>().CombatAttrs; }
    }

    #region common attrs

    public int HP
    {
        get { return Attrs.Get(AttributeTypeDef.CurHP); }
    }
    public int MaxHP
    {
        get { return CombatAttrs.Get(CombatAttrTypeDef.MaxHP); }
    }
    public float CurHpRate
    {
        get
        {
            // This is float division, so HP 50 and MaxHP 200 gives 0.25. A MaxHP of 0 gives
            // Infinity or NaN rather than throwing.
            return ((float)HP / (float)MaxHP);
        }
    }



    public int MP
    {
        get { return Attrs.Get(AttributeTypeDef.CurMp); }
    }
    public int MaxMP
    {
        get { return CombatAttrs.Get(CombatAttrTypeDef.MaxMp); }
    }
    public int SP
    {
        get { return Attrs.Get(AttributeTypeDef.CurSp); }
    }
    public int MaxSP
    {
        get { return CombatAttrs.Get(CombatAttrTypeDef.MaxSp); }
    }

    public bool Die
    {
        // The flag is stored as a byte with 0 used when it is absent; only the exact value 1
        // counts as dead.
        get { return Attrs.Get(AttributeTypeDef.Die, (byte)0) == 1; }
    }

    public string Name
    {
        get { return Attrs.Get(AttributeTypeDef.Name); }
        // The setter writes straight to the packet, so unlike AttrOwner.SetAttr it fires no
        // E_AttrChanged and makes no gfx call.
        set { Attrs.Set(AttributeTypeDef.Name, value); }
    }

    public int Level
    {
        get { return Attrs.Get(AttributeTypeDef.Level); }
    }

    public byte Sex
    {
        get { return Attrs.Get(AttributeTypeDef.Sex); }
    }

    #endregion

    void OnDie(E_Die p)
    {
        gfx.OnDie();
    }

    public int GetMP()
    {
        return Attrs.Get(AttributeTypeDef.CurMp);
    }

    public int GetMaxMP()
    {
        return CombatAttrs.Get(CombatAttrTypeDef.MaxMp);
    }

    /// <summary>
    /// Same float division as CurHpRate, using the same reads as MP and MaxMP.
    /// </summary>
    public float GetCurMpRate()
    {
        return ((float)GetMP() / (float)GetMaxMP());
    }

    public float GetCurSpRate()
    {
        return ((float)SP / (float)MaxSP);
    }
}
