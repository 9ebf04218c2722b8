/*
 * Converts between managed values and raw message bytes in two ways. ObjectToByteArray and both
 * ByteArrayToObject overloads copy through a temporary unmanaged buffer with Marshal, so the bytes
 * follow the type's marshalled layout. WriteFields and WriteField instead write each value by its
 * runtime type to a BinaryWriter, in the order given. The message classes' WriteArray methods
 * build their bytes that way.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

public class CNetConverter
{
    public static byte[] ObjectToByteArray(object ShmStruct, Nullable<Int32> size = null)
    {
        // A null size uses the marshalled size of the object's runtime type; a given size sets
        // both the buffer length and the returned array length.
        int RawSize = size == null ? Marshal.SizeOf(ShmStruct) : size.Value;

        IntPtr RawDataPtr = Marshal.AllocHGlobal(RawSize);
        Marshal.StructureToPtr(ShmStruct, RawDataPtr, false);

        byte[] RawData = new byte[RawSize];

        Marshal.Copy(RawDataPtr, RawData, 0, RawSize);

        Marshal.FreeHGlobal(RawDataPtr);

        return RawData;
    }

    public static byte[] SByteToByte(sbyte[] SByteArray)
    {
        byte[] ByteArray = new byte[SByteArray.Length];
        for (int i = 0; i < SByteArray.Length; i++)
        {
            // In the default unchecked context the cast keeps the bit pattern, so -1 becomes 255
            // and 127 stays 127.
            ByteArray[i] = (byte)SByteArray[i];
        }
        return ByteArray;
    }

    public static T ByteArrayToObject<T>(byte[] RawData, int nStartIndex = 0, Nullable<Int32> size = null)
    {
        int RawSize = size == null ? Marshal.SizeOf(typeof(T)) : size.Value;

        IntPtr RawDataPtr = Marshal.AllocHGlobal(RawSize);
        // RawData must hold at least nStartIndex + RawSize bytes, or Marshal.Copy throws; reading
        // a 6-byte record at index 10 needs 16 bytes.
        Marshal.Copy(RawData, nStartIndex, RawDataPtr, RawSize);

        object retobj = Marshal.PtrToStructure(RawDataPtr, typeof(T));
        Marshal.FreeHGlobal(RawDataPtr);

        return (T)retobj;
    }

    public static object ByteArrayToObject(byte[] RawData, Type type, int nStartIndex = 0, Nullable<Int32> size = null)
    {
        int RawSize = size == null ? Marshal.SizeOf(type) : size.Value;

        IntPtr RawDataPtr = Marshal.AllocHGlobal(RawSize);
        Marshal.Copy(RawData, nStartIndex, RawDataPtr, RawSize);

        object retobj = Marshal.PtrToStructure(RawDataPtr, type);
        Marshal.FreeHGlobal(RawDataPtr);

        return retobj;
    }

    public static void WriteFields(BinaryWriter bw, params object[] fields)
    {
        foreach (object field in fields)
        {
            WriteField(bw, field);
        }
    }
    public static void WriteField(BinaryWriter bw, object field)
    {
        // Types are matched exactly on the runtime type, so a boxed enum, short or float matches
        // no branch and the caller has to cast first, as MsgBase.WriteArray does. A null field
        // throws here.
        Type fieldType = field.GetType();
        if (fieldType.Equals(typeof(int)))
        {
            bw.Write((int)field);
        }
        else if (fieldType.Equals(typeof(uint)))
        {
            bw.Write((uint)field);
        }

        else if (fieldType.Equals(typeof(Int64)))
        {
            bw.Write((Int64)field);
        }
        else if (fieldType.Equals(typeof(UInt64)))
        {
            bw.Write((UInt64)field);
        }

        else if (fieldType.Equals(typeof(ushort)))
        {
            bw.Write((ushort)field);
        }

        else if (fieldType.Equals(typeof(bool)))
        {
            // A bool becomes one byte, 1 or 0, which the Parse methods read back with ReadByte and
            // a nonzero test.
            bw.Write((((bool)field) == true) ? ((byte)1) : ((byte)0));
        }

        else if (fieldType.Equals(typeof(sbyte)))
        {
            bw.Write((sbyte)field);
        }

        else if (fieldType.Equals(typeof(byte)))
        {
            bw.Write((byte)field);
        }

        else if (fieldType.Equals(typeof(byte[])))
        {
            // Arrays are written without a length prefix, so the receiver must know each array's
            // length in advance.
            bw.Write((byte[])field);
        }

        else if (fieldType.Equals(typeof(int[])))
        {
            int[] arr = (int[])field;
            for (int i = 0; i < arr.Length; i++)
                bw.Write(arr[i]);
        }

        else if (fieldType.Equals(typeof(Int64[])))
        {
            Int64[] arr = (Int64[])field;
            for (int i = 0; i < arr.Length; i++)
                bw.Write(arr[i]);
        }
        else if (fieldType.Equals(typeof(UInt64[])))
        {
            UInt64[] arr = (UInt64[])field;
            for (int i = 0; i < arr.Length; i++)
                bw.Write(arr[i]);
        }

        else if (fieldType.Equals(typeof(ushort[])))
        {
            ushort[] arr = (ushort[])field;
            for (int i = 0; i < arr.Length; i++)
                bw.Write(arr[i]);
        }

        else if (fieldType.Equals(typeof(Team)))
            ((Team)field).WriteArray(bw);

        else if (fieldType.Equals(typeof(MsgBase)))
            ((MsgBase)field).WriteArray(bw);

        else
        {
            // For any other type nothing is written; the type name is only logged.
            UnityEngine.Debug.Log("WriteERROR!!! " + fieldType.ToString());
        }
    }

    public static void LogBytes(byte[] sb, int st, int size)
    {
        string s = string.Empty;
        // size is an end index, not a count: st = 2 and size = 5 log bytes 2 to 4 as six hex
        // characters.
        for (int i = st; i < size; i++)
        {
            s += sb[i].ToString("x2");
        }
        UnityEngine.Debug.Log(size + "/" + s);
    }

    public static void ByteCopy(byte[] SourceByte, byte[] DestByte, int size)
    {
        Buffer.BlockCopy(SourceByte, 0, DestByte, 0, size);
    }

    public static void ArrayMemCopy<T>(T[] SrcArray, T[] DstArray)
    {
        // The loop runs over DstArray's length, so SrcArray needs at least that many elements;
        // extra source elements are ignored.
        for (int i = 0; i < DstArray.Length; i++)
        {
            DstArray[i] = SrcArray[i];
        }
    }

    // size를 구할 때 사용
    public static int GetSize<T>()
    {
        return Marshal.SizeOf(typeof(T));
    }
    public static int GetSize(Type type)
    {
        return Marshal.SizeOf(type);
    }
}
