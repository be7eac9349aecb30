/*
 * On Awake, reads the whole file at path into memory, loads it as an AssetBundle and keeps all its
 * assets in ResList.
 */
using System.IO;
using UnityEngine;


public class HotLoadAtlas : MonoBehaviour {
    public string path;
    private Object[] ResList;
    // Use this for initialization
	void Awake () {
	    var s = File.OpenRead(path);
        byte[] bytesFile = new byte[s.Length];
        s.Read(bytesFile, 0, (int)s.Length);
        s.Close();
	    var ab = AssetBundle.LoadFromMemory(bytesFile);
        ResList = ab.LoadAllAssets();
	}
}
