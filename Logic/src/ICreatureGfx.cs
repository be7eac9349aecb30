/// <summary>
/// “生物逻辑基类”对应的表现组件接口
/// </summary>
public interface ICreatureGfx : IComponentGfx
{
    /// <summary>
    /// Called on the display side when the creature dies.
    /// </summary>
    void OnDie();
}
