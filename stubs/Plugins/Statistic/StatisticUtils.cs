// Stands in for the statistics service client: each record goes to the log instead of a server.
using UnityEngine;

public static class StatisticUtils
{
    public static void Statistic(string key)
    {
        Debug.Log("Statistic: " + key);
    }

    public static void Statistic(string key, int value)
    {
        Debug.Log("Statistic: " + key + " " + value);
    }

    /// <summary>An exception report.</summary>
    public static void StatisticMessage(string message)
    {
        Debug.Log("StatisticMessage: " + message);
    }

    /// <summary>A log upload.</summary>
    public static void uploadMessage(string message)
    {
        Debug.Log("UploadMessage: " + message);
    }
}
