// Stand-in for MsgPack-CLI: packs plain values (nil, bool, integers, floats, strings, lists, maps) as MessagePack bytes.
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace MsgPack.Serialization
{
    public static class MessagePackSerializer
    {
        public static MessagePackSerializer<T> Get<T>()
        {
            return new MessagePackSerializer<T>();
        }
    }

    public class MessagePackSerializer<T>
    {
        public byte[] PackSingleObject(T value)
        {
            MemoryStream s = new MemoryStream();
            Pack(s, value);
            return s.ToArray();
        }

        private static void Pack(MemoryStream s, object v)
        {
            if (v == null) { s.WriteByte(0xc0); return; }
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.Boolean: s.WriteByte((bool)v ? (byte)0xc3 : (byte)0xc2); return;
                case TypeCode.SByte: case TypeCode.Int16: case TypeCode.Int32: case TypeCode.Int64:
                    Int(s, Convert.ToInt64(v)); return;
                case TypeCode.Byte: case TypeCode.UInt16: case TypeCode.UInt32: case TypeCode.UInt64: case TypeCode.Char:
                    ulong u = Convert.ToUInt64(v);
                    if (u > long.MaxValue) { s.WriteByte(0xcf); BE(s, u, 8); } else Int(s, (long)u);
                    return;
                case TypeCode.Single: s.WriteByte(0xca); BE(s, (uint)BitConverter.SingleToInt32Bits((float)v), 4); return;
                case TypeCode.Double: case TypeCode.Decimal:
                    s.WriteByte(0xcb); BE(s, (ulong)BitConverter.DoubleToInt64Bits(Convert.ToDouble(v)), 8); return;
                case TypeCode.String:
                    byte[] b = Encoding.UTF8.GetBytes((string)v);
                    Head(s, b.Length, 0xa0, 31, 0xd9, 0xda, 0xdb);
                    s.Write(b, 0, b.Length);
                    return;
            }
            IDictionary map = v as IDictionary;
            if (map != null)
            {
                Head(s, map.Count, 0x80, 15, 0, 0xde, 0xdf);
                foreach (DictionaryEntry e in map) { Pack(s, e.Key); Pack(s, e.Value); }
                return;
            }
            IList list = v as IList;
            // Any other object throws in this stub, whereas MsgPack-CLI builds a serializer for a
            // class type and packs the object's members.
            if (list == null) throw new NotSupportedException("MsgPack: can't pack " + v.GetType());
            Head(s, list.Count, 0x90, 15, 0, 0xdc, 0xdd);
            foreach (object i in list) Pack(s, i);
        }

        // Smallest encoding of a signed integer.
        private static void Int(MemoryStream s, long v)
        {
            if (v >= 0 && v < 128) s.WriteByte((byte)v);
            else if (v >= -32 && v < 0) s.WriteByte((byte)(sbyte)v);
            else if (v > 0) Head(s, v, 0, -1, 0xcc, 0xcd, 0xce, 0xcf);
            else if (v >= sbyte.MinValue) { s.WriteByte(0xd0); BE(s, (ulong)v, 1); }
            else if (v >= short.MinValue) { s.WriteByte(0xd1); BE(s, (ulong)v, 2); }
            else if (v >= int.MinValue) { s.WriteByte(0xd2); BE(s, (ulong)v, 4); }
            else { s.WriteByte(0xd3); BE(s, (ulong)v, 8); }
        }

        // A fix form up to fixMax, else the 8/16/32-bit (and 64-bit for integers) forms; 0 = no such form.
        private static void Head(MemoryStream s, long n, int fix, int fixMax, byte b8, byte b16, byte b32, byte b64 = 0)
        {
            if (n <= fixMax) s.WriteByte((byte)(fix | (int)n));
            else if (n <= byte.MaxValue && b8 != 0) { s.WriteByte(b8); BE(s, (ulong)n, 1); }
            else if (n <= ushort.MaxValue) { s.WriteByte(b16); BE(s, (ulong)n, 2); }
            else if (n <= uint.MaxValue || b64 == 0) { s.WriteByte(b32); BE(s, (ulong)n, 4); }
            else { s.WriteByte(b64); BE(s, (ulong)n, 8); }
        }

        private static void BE(MemoryStream s, ulong v, int n)
        {
            for (int i = n - 1; i >= 0; i--) s.WriteByte((byte)(v >> (8 * i)));
        }
    }
}
