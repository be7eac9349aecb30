/*
 * Holds static client settings: a variable-driven media toggle, release and debug switches derived
 * from finalRelease, text length limits, login options and service endpoints. Its InitOnLoad
 * method switches asset loading to asset bundles.
 */
using FrameWork;
using UnityEngine;

public static class LogicConst
{
	// 判断本平台是否需要隐藏商城
    public static bool DisableAllMedias
    {
        get
        {
            // The default of -1 applies when the variable is unset, so only an explicit 1 disables
            // the media.
            int value = VariableSystem.Get(VariableKey.VK_disable_all_medias, -1);
            return value == 1;
        }
    }
	
	// true and 0 is the actual version
    public static readonly bool finalRelease = true;
    /// <summary>
    /// With finalRelease true, this and every other field set to !finalRelease (SkipMoveToBuilding,
    /// DebugGuild, DebugDating, Debug) is false.
    /// </summary>
    public static readonly bool debugLog = !finalRelease;
    /// <summary>
    /// The 0 == 1 term makes this false whatever finalRelease is.
    /// </summary>
    public static bool showDebugInfo = finalRelease == true && 0 == 1;

    //apk版本
    public static int ApkVersion = 10001;

    //昵称长度
    public static int RoleNickMaxLength = 6;
    //个性签名长度
    public static int RoleDescMaxLength = 30;

    //群名称长度上限
    public static int ChatGroupNameMaxLength = 10;
    //群描述长度上限
    public static int ChatGroupDescMaxLength = 200;
    //群昵称长度上限
    public static int ChatGroupNickMaxLength = 6;

    //仙宗职位名称长度上限
    public static int GuildPositionNameMaxLength = 6;

    //媒体名称长度上限
    public static int MediaNameMaxLength = 30;
    
    //每X钻石兑换一张观光券
    public static int Diamond2Ticket = 10;

    //跳过硬编码验证
    public static readonly bool skipPrivateAuthCheck = finalRelease == true && 0 == 1; 

    //通过用户名登陆
    public static bool LoginByUserName = false; 
    //私有登陆方式
    public static bool UsePrivateLogin = true;
    //管理多角色
    public static bool UseMultRole = true;
    
	//客户端跳场景
    public static bool SkipMoveToBuilding = !finalRelease;

    public static bool DebugGuild = !finalRelease;//是否开启仙宗调试
    public static bool DebugDating = !finalRelease;//是否开启约会场景调试
    public static bool Debug = !finalRelease;//是否开启客户端调试功能

    public static bool ShowFreshGuide = true;//是否显示引导

    public static bool PlayerUseRigidbody = true;//玩家走路的时候是否使用刚体 move avatar

    public static string front_end_addr = "203.0.113.10:1342";
    public static bool useAliyunOss = true;
    public static string oauth_addr = "https://203.0.113.10:8081/oauth";
    public static string sgame_addr = "https://203.0.113.10:8661/sgame";
    /// <summary>
    /// This is a const, so its value is compiled into callers.
    /// </summary>
    public const string StatisticUrl = "https://203.0.113.10:7090/upload_service/statistic";
    /// <summary>
    /// LogicManager copies this into StreamingAssetsManager.remoteUrl at load.
    /// </summary>
    public const string ResUrl = "https://assets.example/res";

    public static bool UseCar = true;

    public static bool UseLocalMusicPlayer = true;

    [InitOnLoad]
    static void initconst()
    {
        // Set at load so that asset loading goes through asset bundles from the start.
        AssetLoader.loadFromAssetBundle = true;
    }
}
