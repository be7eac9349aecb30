using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Random helpers; every upper bound is exclusive. The overloads taking a System.Random draw only
/// from it, so a seeded generator gives the same results each run.
/// </summary>
public static class RandomUtils
{
    static readonly Random s_random = new Random();
    const string Chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

    public static int RandomNumber(Random r, int min, int max)
    {
        return r.Next(min, max);
    }

    public static int RandomNumber(int min, int max)
    {
        return RandomNumber(s_random, min, max);
    }

    public static float RandomFloat(Random r, float min, float max)
    {
        return min + (float)r.NextDouble() * (max - min);
    }

    public static string RandomString(int len)
    {
        StringBuilder sb = new StringBuilder(len);
        for (int i = 0; i < len; i++)
            sb.Append(Chars[s_random.Next(Chars.Length)]);
        return sb.ToString();
    }

    /// <summary>
    /// count distinct numbers from [min, max) that are not in exclude, in drawn order; fewer when
    /// the range holds fewer.
    /// </summary>
    public static List<int> RandomNumbers(int min, int max, int count, List<int> exclude, Random r)
    {
        List<int> pool = new List<int>();
        for (int i = min; i < max; i++)
        {
            if (exclude == null || !exclude.Contains(i))
                pool.Add(i);
        }
        List<int> result = new List<int>();
        while (result.Count < count && pool.Count > 0)
        {
            int index = r.Next(pool.Count);
            result.Add(pool[index]);
            pool.RemoveAt(index);
        }
        return result;
    }

    public static List<int> RandomNumbers(int min, int max, int count, Random r)
    {
        return RandomNumbers(min, max, count, null, r);
    }

    public static List<int> RandomNumbers(int max, int count, Random r)
    {
        return RandomNumbers(0, max, count, null, r);
    }
}
