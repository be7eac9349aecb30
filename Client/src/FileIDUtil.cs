/*
 * Derives a 32-bit id for a type from its namespace and name, by hashing a fixed prefix plus both
 * strings with the MD4 class. A null namespace, as on a global type, adds nothing to the string.
 */
using System.Text;
using System.Security.Cryptography;

public static class FileIDUtil
{
    public static int Compute(System.Type t)
    {
        return Compute(t.Namespace, t.Name);
    }
    public static int Compute(string ns, string name)
    {
        string s = "s\0\0\0" + ns + name;
        using (HashAlgorithm h = new MD4())
        {
            byte[] hash = h.ComputeHash(Encoding.UTF8.GetBytes(s));
            int ret = 0;
            // Packs hash bytes 0 to 3 little-endian: ret = hash[3]<<24 | hash[2]<<16 | hash[1]<<8
            // | hash[0].
            for (int i = 3; i >= 0; --i)
            {
                ret <<= 8;
                ret |= hash[i];
            }
            return ret;
        }
    }
}
