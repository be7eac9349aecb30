/*
 * Keeps a per-device client id in PlayerPrefs. It also defines PlayerDataKey, typed keys that each
 * pair a value type with a fixed number, in the same style as AttributeTypeDef.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using FrameWork;

public class PlayerData : Singleton<PlayerData>
{
    public static string ClientId
    {
        get
        {
            string clientId = PlayerPrefs.GetString("TorratecClientId", "");
            // The first call saves a random 10-character id, and later calls return that stored
            // id. Renaming the PlayerPrefs key would give the device a new id.
            if (string.IsNullOrEmpty(clientId))
            {
                clientId = RandomUtils.RandomString(10);
                PlayerPrefs.SetString("TorratecClientId", clientId);
            }
            return clientId;
        }
    }

}

public struct PlayerDataKey
{
    /// <summary>
    /// Each lambda ignores its argument and returns a fixed key number. The numbers must stay
    /// distinct, or two entries would share a slot.
    /// </summary>
    public static Dummy<long> LastRefreshChatGroupDataListTime = (long p) => { return 1; };
    public static Dummy<int> MusicListType = (int p) => { return 2; };//显示的选歌类型 0 推荐歌单 1 精选歌单 2 我的歌单 3 历史歌单
    public static Dummy<int> MusicPlayType = (int p) => { return 3; };//播放的歌单类型 0 推荐歌单 1 精选歌单 2 我的歌单 3 历史歌单
    public static Dummy<int> MusicPlayIndex = (int p) => { return 4; };//播放的索引 1 列表循环 2 顺序 3 单曲
    public static Dummy<long> LastRefreshGuildmemberListTime = (long p) => { return 6; };
    public static Dummy<bool> MissionOpenUI = (bool p) => { return 7; };
    public static Dummy<bool> ClientMission = (bool p) => { return 8; };

    /// <summary>
    /// Unlike the other entries, this holds the number 9 directly rather than a typed key.
    /// </summary>
    public static int LoopLocalMusic = 9;
    public static Dummy<bool> MagicTowerMultMonsterWarn = (bool p) => { return 10; };
    public static Dummy<List<long>> DatingInfoCardLovers = (List<long> p) => { return 11; };//过滤列表，已经调戏的人
    public static Dummy<List<long>> InfoCardLovers = (List<long> p) => { return 12; };//过滤列表，已经调戏的人
}
