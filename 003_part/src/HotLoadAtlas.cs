using System.IO;
using UnityEngine;


public class HotLoadAtlas : MonoBehaviour {
    public string path;
    private Object[] ResList;
    // Use this for initialization
	void Awake () {
	    // The path is fixed, and the path field is never read here.
	    var s = File.OpenRead(@"C:/Users/Administrator/Desktop/xwdl/assetbundle/win/Game/GameRes/UI/UIRes/NewCommonAtlas/DecorateRef.unity3d");
        byte[] bytesFile = new byte[s.Length];
        // Read may return fewer bytes than asked; the result is not checked.
        s.Read(bytesFile, 0, (int)s.Length);
	    var ab = AssetBundle.LoadFromMemory(bytesFile);
        // The bundle stays loaded, and its assets are kept in ResList.
        ResList = ab.LoadAllAssets();
	}
}
