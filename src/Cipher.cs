/*
 * Encrypts and decrypts byte buffers with a stateful keystream cipher that XORs each byte with the
 * next byte drawn from a 256-entry permutation, so encrypting and decrypting are the same
 * operation. Cipher keeps one long-lived stream for writing and one for reading. Every call
 * advances its stream, so both sides must code the same bytes in the same order. Init restarts
 * both streams. Asset calls build a fresh stream each time.
 */
using UnityEngine;

public class Cipher : Singleton<Cipher>
{
    const string DEFAULT_R_KEY = "R_KEY_PLACEHOLDER";
    const string DEFAULT_W_KEY = "W_KEY_PLACEHOLDER";
    const string DEFAULT_ASSET_KEY = "ASSET_KEY_PLACEHOLDER";
    const int SKIP_BYTE = 1013;

    /// <summary>
    /// Each Encrypt call continues this stream from where the previous call stopped.
    /// </summary>
    XRC4 WCipher = new XRC4(DEFAULT_W_KEY);
    XRC4 RCipher = new XRC4(DEFAULT_R_KEY);

    /// <summary>
    /// Replaces both streams with new ones built from their keys, which discards how far they had
    /// advanced.
    /// </summary>
    public void Init()
    {
        Debug.Log("Renew Crypt");
        WCipher = new XRC4(DEFAULT_W_KEY);
        RCipher = new XRC4(DEFAULT_R_KEY);
    }

    public byte[] Encrypt(byte[] s)
    {
        return Encrypt(s, s.Length, 0);
    }
    /// <summary>
    /// Codes len bytes starting at s[offset] into a new array of length len, leaving s unchanged.
    /// </summary>
    public byte[] Encrypt(byte[] s, int len , int offset = 0)
    {
        return WCipher.Encrypt(s, len, offset);
    }

    public void EncryptSelf(ref byte[] s)
    {
        EncryptSelf(ref s, s.Length, 0);
    }

    /// <summary>
    /// Codes the range in place, in chunks of at most 1024 bytes. For example, a length of 2500
    /// gives chunks of 1024, 1024 and 452. Only size bytes of buf are copied back, so leftovers
    /// from an earlier chunk are never written. A length of zero or less leaves src untouched.
    /// </summary>
    public void EncryptSelf(ref byte[] src, int length, int offset = 0)
    {
        byte[] buf = new byte[1024];
        int remain = length;
        int pos = offset;
        while(remain > 0)
        {
            int size = remain < buf.Length ? remain : buf.Length;
            WCipher.Encrypt(src , ref buf, size, pos);
            System.Buffer.BlockCopy(buf, 0, src, pos, size);
            pos += size;
            remain -= size;
        }
    }

	public byte[] Decrypt(byte[] s)
	{
		return Decrypt(s, s.Length, 0);
	}

    public byte[] Decrypt(byte[] s, int len, int offset = 0)
    {
        return RCipher.Decrypt(s, len, offset);
    }

    public void DecryptSelf(ref byte[] s)
    {
        DecryptSelf(ref s, s.Length, 0);
    }

    /// <summary>
    /// Uses the same chunked in-place scheme as EncryptSelf, but advances the reading stream.
    /// </summary>
    public void DecryptSelf(ref byte[] src, int length, int offset = 0)
    {
        byte[] buf = new byte[1024];
        int remain = length;
        int pos = offset;
        while (remain > 0)
        {
            int size = remain < buf.Length ? remain : buf.Length;
            RCipher.Decrypt(src, ref buf, size, pos);
            System.Buffer.BlockCopy(buf, 0, src, pos, size);
            pos += size;
            remain -= size;
        }
    }

    public byte[] DecrpytAsset(byte[] s)
    {
        // Because a new stream is built on each call, the result does not depend on earlier asset
        // calls and does not disturb the read or write streams.
        XRC4 cipher = new XRC4(DEFAULT_ASSET_KEY);

        return cipher.Decrypt(s, s.Length, 0);
    }
    public void DecrpytAssetSelf(ref byte[] src)
    {
        XRC4 cipher = new XRC4(DEFAULT_ASSET_KEY);
        byte[] buf = new byte[1024];
        int remain = src.Length;
        int pos = 0;
        while (remain > 0)
        {
            int size = remain < buf.Length ? remain : buf.Length;
            cipher.Decrypt(src, ref buf, size, pos);
            System.Buffer.BlockCopy(buf, 0, src, pos, size);
            pos += size;
            remain -= size;
        }
    }
	public byte[] EncrpytAsset(byte[] s)
	{
		XRC4 cipher = new XRC4(DEFAULT_ASSET_KEY);
		
		return cipher.Encrypt(s, s.Length, 0);
	}
}

class XRC4
{
    public XRC4(string pKey)
    {
        prepareKey(Util.GetBytes(pKey));
    }

    /// <summary>
    /// Builds the permutation S from the key, resets X and Y, then discards the first 1013
    /// keystream steps. An empty key makes the first pKey[index++] throw.
    /// </summary>
    bool prepareKey(byte[] pKey)
    {
        int keyLength = pKey.Length;
        for (int i = 0; i < 256; i++)
        {
            S[i] = (byte)i;
        }

        int index = 0;
        byte[] T = new byte[256];
        index = 0;
        for (int i = 0; i < 256; i++)
        {
            // T repeats the key cyclically up to 256 bytes, so a 3-byte key k0 k1 k2 gives k0 k1
            // k2 k0 k1 and so on.
            T[i] = pKey[index++];

            if (index >= keyLength) index = 0;
        }
        index = 0;
        for (int i = 0; i < 256; ++i)
        {
            // The mask keeps index within 0..255, e.g. (200 + 100 + 50) & 0xFF = 94.
            index = (index + S[index] + T[index]) & 0xFF;
            swap(S, i, index);
        }

        X = Y = 0;
        skipFor(1013);
        return true;
    }

    /// <summary>
    /// Steps the generator len times like codeBlock but produces no output. The swaps still change
    /// S, X and Y.
    /// </summary>
    void skipFor(int len)
    {
        int x = X;
        int y = Y;

        while (len-- > 0)
        {
            x = (x + 1) & 0xFF;
            int f = S[x];
            y = (y + f) & 0xFF;
            int s = S[y];
            S[x] = (byte)s;
            S[y] = (byte)f;
        }
        X = x; Y = y;
    }

    /// <summary>
    /// X and Y are copied into locals and written back at the end, so the next call resumes the
    /// keystream here. Input is read from pSrc[offset] onward, while output starts at dst[0].
    /// </summary>
    byte[] codeBlock(byte[] pSrc, int len, int offset = 0)
    {
        byte[] dst = new byte[len];
        int x = X;
        int y = Y;
        int idx = 0;
        while (len-- > 0)
        {
            x = (x + 1) & 0xFF;
            int f = S[x];
            y = (y + f) & 0xFF;
            int s = S[y];
            S[x] = (byte)s;
            S[y] = (byte)f;
            // The keystream byte is S[(f + s) & 0xFF], read after the swap. Applying the XOR twice
            // restores the original byte.
            dst[idx] = (byte)(pSrc[idx + offset] ^ (S[(f + s) & 0xFF]));
            idx++;
        }

        X = x; Y = y;
        return dst;
    }
    /// <summary>
    /// Writes into pDst starting at index 0, so pDst must hold at least len bytes.
    /// </summary>
    void codeBlock(byte[] pSrc, ref byte[] pDst, int len, int offset = 0)
    {
        int x = X;
        int y = Y;
        int idx = 0;
        while (len-- > 0)
        {
            x = (x + 1) & 0xFF;
            int f = S[x];
            y = (y + f) & 0xFF;
            int s = S[y];
            S[x] = (byte)s;
            S[y] = (byte)f;
            pDst[idx] = (byte)(pSrc[idx + offset] ^ (S[(f + s) & 0xFF]));
            idx++;
        }

        X = x; Y = y;
    }

    void swap(byte[] S, int x, int y)
    {
        byte bTemp = S[x];
        S[x] = S[y];
        S[y] = bTemp;
    }

    /// <summary>
    /// Every Encrypt and Decrypt overload calls codeBlock and shares the same X, Y and S, so mixed
    /// calls all advance one keystream.
    /// </summary>
    public byte[] Encrypt(byte[] inp)
    {
        return codeBlock(inp, inp.Length, 0);
    }
    public byte[] Encrypt(byte[] inp, int len, int offset)
    {
        return codeBlock(inp, len, offset);
    }
    public void Encrypt(byte[] inp, ref byte[] outp, int len, int offset)
    {
        codeBlock(inp, ref outp, len, offset);
    }
    public byte[] Decrypt(byte[] inp)
    {
        return codeBlock(inp, inp.Length, 0);
    }
    public byte[] Decrypt(byte[] inp, int len, int offset)
    {
        return codeBlock(inp, len, offset);
    }

    public void Decrypt(byte[] inp, ref byte[] outp, int len, int offset)
    {
        codeBlock(inp, ref outp, len, offset);
    }

    int X = 0;
    int Y = 0;
    /// <summary>
    /// Holds a permutation of 0..255. It stays a permutation because every change to it is a swap
    /// of two entries.
    /// </summary>
    byte[] S = new byte[256];
}
