// Stand-in for MessagePack.Unity.UnityResolver (MessagePack-CSharp's Unity add-on): resolves only
// UnityEngine.Vector3 (DamageInfo.Direction), written as an array of three float32: x, y, z.
using System;
using MessagePack.Formatters;
using UnityEngine;

namespace MessagePack.Unity
{
    public sealed class UnityResolver : IFormatterResolver
    {
        public static readonly IFormatterResolver Instance = new UnityResolver();

        private UnityResolver()
        {
        }

        public IMessagePackFormatter<T> GetFormatter<T>()
        {
            // This stub resolves only Vector3 and gives null for every other type, unlike
            // MessagePack-CSharp's UnityResolver, which also supplies formatters for other Unity
            // structs such as Vector2, Vector4, Quaternion, Color, Rect and Bounds.
            return typeof(T) == typeof(Vector3) ? (IMessagePackFormatter<T>)(object)Vector3Formatter.Instance : null;
        }
    }

    public sealed class Vector3Formatter : IMessagePackFormatter<Vector3>
    {
        public static readonly Vector3Formatter Instance = new Vector3Formatter();

        public int Serialize(ref byte[] bytes, int offset, Vector3 value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += MessagePackBinary.WriteSingle(ref bytes, offset, value.x);
            offset += MessagePackBinary.WriteSingle(ref bytes, offset, value.y);
            offset += MessagePackBinary.WriteSingle(ref bytes, offset, value.z);
            return offset - startOffset;
        }

        public Vector3 Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var x = default(float);
            var y = default(float);
            var z = default(float);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        x = MessagePackBinary.ReadSingle(bytes, offset, out readSize);
                        break;
                    case 1:
                        y = MessagePackBinary.ReadSingle(bytes, offset, out readSize);
                        break;
                    case 2:
                        z = MessagePackBinary.ReadSingle(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new Vector3(x, y, z);
        }
    }
}
