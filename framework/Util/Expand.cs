using System;
using System.Collections.Generic;

public static partial class Expand
{
    /// <summary>
    /// Returns the items of l in a random order drawn from r (Fisher-Yates on a copy).
    /// </summary>
    public static List<T> RandomSort<T>(List<T> l, Random r)
    {
        List<T> result = new List<T>(l);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = r.Next(i + 1);
            T tmp = result[i];
            result[i] = result[j];
            result[j] = tmp;
        }
        return result;
    }
}
