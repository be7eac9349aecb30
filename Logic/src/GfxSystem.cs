/// <summary>
/// Abstract gfx factory; whichever subclass is constructed last becomes the static instance
/// components call.
/// </summary>
[SingltonClass]
public abstract class GfxSystem
{
    public static GfxSystem instance;
    public GfxSystem()
    {
        instance = this;
    }

    public abstract IComponentGfx createGfxComponent(int gfxComponentType, ObjectComponent component);
}
