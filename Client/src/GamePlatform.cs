/*
 * Describes the Android build to the shared platform layer. An InitOnLoad hook creates one
 * instance. Its overrides give the platform string, Unity's streaming assets path, false editor
 * and Windows flags, and Android OS and sub-platform codes.
 */
using UnityEngine;

public class GamePlatform
	: BasePlatform
{
	[InitOnLoad]
	private static void Init()
	{
		new GamePlatform();
	}

	public override string PlatformString
	{
		get { return "android"; }
	}

	public override string StreamingAssetsPath
	{
		get { return Application.streamingAssetsPath; }
	}

	public override bool isEditor
	{
		get { return false; }
	}

	public override bool isWin
	{
		get { return false; }
	}

	public override byte osType { get { return (byte)OsType.Android; } }
	public override byte platform { get { return (byte)Platform.Default; } }
	public override byte subPlatform { get { return (byte)SubPlatform.Android; } }
	public override string GetLocalUrl(string path)
	{
		return "file://" + path;
	}
}
