/*
 * Remembers one recent account. The constructor loads openid/openkey JSON from the PlayerPrefs key
 * "HistoryAccount", and AddHistoryAccount replaces that account and saves it back.
 * GetRecentAccount returns null when nothing was ever saved.
 */
using UnityEngine;
using System;
using System.Text;
using FrameWork.Module;
using FrameWork;
using hcore;

public class PlayerLoginData : Singleton<PlayerLoginData>
{
    UserInfo mUserInfo;
    public PlayerLoginData()
    {
        string userInfoStr = PlayerPrefs.GetString("HistoryAccount", "");
        if (!string.IsNullOrEmpty(userInfoStr))
        {
            mUserInfo = new UserInfo();
            mUserInfo.FromJSON(userInfoStr);
        }
    }

    public UserInfo GetRecentAccount()
    {
        return mUserInfo;
    }

    public void AddHistoryAccount(string openid, string openkey)
    {
        // An empty or null openid is ignored, and the previously saved account stays.
        if (string.IsNullOrEmpty(openid))
        {
            return;
        }
        // The new account replaces the old one in memory and in PlayerPrefs, so only a single
        // entry is ever kept.
        mUserInfo = new UserInfo(openid, openkey);
        PlayerPrefs.SetString("HistoryAccount", mUserInfo.ToJSON());
    }

    public class UserInfo
    {
        public UserInfo()
        {

        }
        public UserInfo(string openid, string openkey)
        {
            this.openid = openid;
            this.openkey = openkey;
        }
        public String openkey;
        public String openid;

        /// <summary>
        /// Parses the JSON and reads the "openid" and "openkey" children that ToJSON writes.
        /// </summary>
        public void FromJSON(string jsonStr)
        {
            SimpleJSON.JSONNode jsonObj = SimpleJSON.JSON.Parse(jsonStr);
            jsonObj.GetChildValue(ref openid, "openid");
            jsonObj.GetChildValue(ref openkey, "openkey");
        }
        public string ToJSON()
        {
            SimpleJSON.JSONClass jsonObj = new SimpleJSON.JSONClass();
            // Writes both fields as strings in one JSON object, the same shape FromJSON and the
            // constructor read back.
            jsonObj.Add("openid", new SimpleJSON.JSONData(openid));
            jsonObj.Add("openkey", new SimpleJSON.JSONData(openkey));
            return jsonObj.ToString();
        }
    }
}
