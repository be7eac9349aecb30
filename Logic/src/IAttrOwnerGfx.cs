/*
 * Display callbacks told which plain or combat attribute code changed.
 */
using UnityEngine;

/// <summary>
/// 角色属性拥有者的显示接口组件，表现类
/// </summary>
public interface IAttrOwnerGfx : IComponentGfx
{
    void OnAttrChanged(int changedAttrType);

    void OnCombatAttrChanged(int changedCombatAttrType);
}
