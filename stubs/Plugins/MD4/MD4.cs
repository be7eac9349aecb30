// Stands in for the MD4 HashAlgorithm FileIDUtil uses; the digest is BouncyCastle's MD4Digest (RFC 1320).
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Digests;

public class MD4 : HashAlgorithm
{
    readonly MD4Digest mDigest = new MD4Digest();

    public MD4() { HashSizeValue = 128; }

    public override void Initialize() { mDigest.Reset(); }

    protected override void HashCore(byte[] array, int ibStart, int cbSize) { mDigest.BlockUpdate(array, ibStart, cbSize); }

    protected override byte[] HashFinal()
    {
        var hash = new byte[mDigest.GetDigestSize()];
        mDigest.DoFinal(hash, 0);
        return hash;
    }
}
