/// <summary>
/// Head boards over creatures: each board HeadBoardOwnerGfx makes is bound to its owner's attribute
/// display (AttrOwnerGfx), which shows the name and keeps the HP bar in step with the HP.
/// </summary>
public static class HeadBoardBinding
{
    [InitOnLoad]
    static void Init()
    {
        HeadBoardOwnerGfx.OnHeadBoardCreated = Bind;
    }

    static void Bind(HeadBoardOwnerGfx owner)
    {
        AttrOwner attrOwner = owner.logicObject == null ? null : owner.logicObject.GetComponent<AttrOwner>();
        AttrOwnerGfx gfx = attrOwner == null ? null : attrOwner.gfx as AttrOwnerGfx;
        if (gfx == null)
            return;

        gfx.headBoard = owner.headBoard;
        gfx.OnAttrChanged((int)AttributeExtType.Name);
        gfx.OnAttrChanged((int)AttributeType.CurHp);
    }
}
