// Stands in for the sign-in SDK (text-message code login): no server; the code is a setting.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Error codes are the login service's (0 is success). The error callback is always called first,
/// with 0 on success, then the result callback; both run at once on the caller's thread.
/// </summary>
public static class DranetixLoginInterface
{
    public const int ErrPhoneFormat = 10002;
    public const int ErrVerifyCode = 10007;
    public const int ErrTokenExpired = 10013;

    /// <summary>The code every phone receives: env LOGIN_VERIFY_CODE, default 123456.</summary>
    public static string VerifyCode
    {
        get
        {
            string code = Environment.GetEnvironmentVariable("LOGIN_VERIFY_CODE");
            return string.IsNullOrEmpty(code) ? "123456" : code;
        }
    }

    /// <summary>A mainland mobile number: 11 digits starting with 1.</summary>
    static bool IsPhone(string phone)
    {
        return phone != null && Regex.IsMatch(phone, "^1[0-9]{10}$");
    }

    static string Hash(string text, int length)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
        return Convert.ToHexString(hash).ToLowerInvariant().Substring(0, length);
    }

    static string OpenId(string phone)
    {
        return Hash("openid:" + phone, 24);
    }

    static string OpenKey(string openid)
    {
        return Hash("openkey:" + openid, 32);
    }

    public static void ReqVerifyCode(string phone, string extra, Action<int> onResult)
    {
        if (!IsPhone(phone))
        {
            onResult(ErrPhoneFormat);
            return;
        }
        Debug.Log("DranetixLogin: text message to " + phone + ": code " + VerifyCode);
        onResult(0);
    }

    public static void LoginByVerifyCode(string phone, string code, string extra, Action<int> onError, Action<string, string, bool> onLogin)
    {
        int error = !IsPhone(phone) ? ErrPhoneFormat : code != VerifyCode ? ErrVerifyCode : 0;
        onError(error);
        if (error == 0)
        {
            string openid = OpenId(phone);
            onLogin(openid, OpenKey(openid), false);
        }
    }

    /// <summary>Accepts a key this service gave for the openid and hands it back.</summary>
    public static void UpdateAccessToken(string openid, string openkey, string extra, Action<int> onError, Action<string, string, bool> onLogin)
    {
        int error = string.IsNullOrEmpty(openid) || openkey != OpenKey(openid) ? ErrTokenExpired : 0;
        onError(error);
        if (error == 0)
        {
            onLogin(openid, openkey, false);
        }
    }
}
