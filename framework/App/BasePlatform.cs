/// <summary>The device platform; the client's subclass becomes instance when it is constructed.</summary>
public abstract class BasePlatform
{
    public static BasePlatform instance;

    protected BasePlatform()
    {
        instance = this;
    }

    public abstract string PlatformString { get; }
    public abstract string StreamingAssetsPath { get; }
    public abstract bool isEditor { get; }
    public abstract bool isWin { get; }
    /// <summary>An OsType value.</summary>
    public abstract byte osType { get; }
    /// <summary>A Platform value.</summary>
    public abstract byte platform { get; }
    /// <summary>A SubPlatform value.</summary>
    public abstract byte subPlatform { get; }
    /// <summary>The URL that reads the local file at path.</summary>
    public abstract string GetLocalUrl(string path);
}

public enum OsType : byte
{
    Android = 1,
}

public enum Platform : byte
{
    Default = 0,
}

public enum SubPlatform : byte
{
    Android = 1,
}
