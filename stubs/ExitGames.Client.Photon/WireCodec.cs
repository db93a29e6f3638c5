// Stand-in only (no Photon counterpart): the TCP framing shared by the PhotonPeer stand-in and the game
// server stand-in (stubs/GameServer links this file). A frame is [int32 length][byte kind][body];
// parameter values carry a type tag so they come back with the type they were sent with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
    internal static class WireCodec
    {
        /// <summary>Client → server: string app id.</summary>
        internal const byte ConnectFrame = 1;
        /// <summary>Server → client: empty; the app id was accepted.</summary>
        internal const byte ConnectAckFrame = 2;
        /// <summary>Client → server: byte operation code, parameters.</summary>
        internal const byte RequestFrame = 3;
        /// <summary>Server → client: byte operation code, short return code, string debug message, parameters.</summary>
        internal const byte ResponseFrame = 4;
        /// <summary>Server → client: byte event code, parameters.</summary>
        internal const byte EventFrame = 5;

        private const int MaxFrameLength = 16 * 1024 * 1024;

        private const byte NullTag = 0;
        private const byte ByteTag = 1;
        private const byte ShortTag = 2;
        private const byte IntTag = 3;
        private const byte BoolTag = 4;
        private const byte StringTag = 5;
        private const byte BytesTag = 6;

        internal static byte[] Frame(byte kind, Action<BinaryWriter> writeBody)
        {
            using (var memory = new MemoryStream())
            using (var writer = new BinaryWriter(memory, Encoding.UTF8))
            {
                writer.Write(0);
                writer.Write(kind);
                writeBody?.Invoke(writer);
                writer.Flush();
                var bytes = memory.ToArray();
                BitConverter.TryWriteBytes(new Span<byte>(bytes, 0, 4), bytes.Length - 4);
                return bytes;
            }
        }

        /// <summary>
        /// Blocks until a whole frame arrived. Returns false when the stream ended.
        /// </summary>
        internal static bool ReadFrame(Stream stream, out byte kind, out BinaryReader body)
        {
            kind = 0;
            body = null;
            var header = new byte[4];
            if (!ReadExactly(stream, header)) return false;
            var length = BitConverter.ToInt32(header, 0);
            if (length < 1 || length > MaxFrameLength) throw new InvalidDataException("Bad frame length " + length);
            var bytes = new byte[length];
            if (!ReadExactly(stream, bytes)) return false;
            kind = bytes[0];
            body = new BinaryReader(new MemoryStream(bytes, 1, length - 1), Encoding.UTF8);
            return true;
        }

        internal static byte[] Request(byte operationCode, Dictionary<byte, object> parameters)
        {
            return Frame(RequestFrame, w =>
            {
                w.Write(operationCode);
                WriteParameters(w, parameters);
            });
        }

        internal static byte[] Response(OperationResponse response)
        {
            return Frame(ResponseFrame, w =>
            {
                w.Write(response.OperationCode);
                w.Write(response.ReturnCode);
                WriteValue(w, response.DebugMessage);
                WriteParameters(w, response.Parameters);
            });
        }

        internal static byte[] Event(EventData eventData)
        {
            return Frame(EventFrame, w =>
            {
                w.Write(eventData.Code);
                WriteParameters(w, eventData.Parameters);
            });
        }

        internal static OperationResponse ReadResponse(BinaryReader r)
        {
            return new OperationResponse
            {
                OperationCode = r.ReadByte(),
                ReturnCode = r.ReadInt16(),
                DebugMessage = (string) ReadValue(r),
                Parameters = ReadParameters(r)
            };
        }

        internal static EventData ReadEvent(BinaryReader r)
        {
            return new EventData { Code = r.ReadByte(), Parameters = ReadParameters(r) };
        }

        internal static void WriteParameters(BinaryWriter w, Dictionary<byte, object> parameters)
        {
            w.Write(parameters == null ? 0 : parameters.Count);
            if (parameters == null) return;
            foreach (var pair in parameters)
            {
                w.Write(pair.Key);
                WriteValue(w, pair.Value);
            }
        }

        internal static Dictionary<byte, object> ReadParameters(BinaryReader r)
        {
            var count = r.ReadInt32();
            var parameters = new Dictionary<byte, object>(count);
            for (var i = 0; i < count; i++)
            {
                var key = r.ReadByte();
                parameters[key] = ReadValue(r);
            }
            return parameters;
        }

        private static void WriteValue(BinaryWriter w, object value)
        {
            switch (value)
            {
                case null: w.Write(NullTag); break;
                case byte b: w.Write(ByteTag); w.Write(b); break;
                case short s: w.Write(ShortTag); w.Write(s); break;
                case int i: w.Write(IntTag); w.Write(i); break;
                case bool b: w.Write(BoolTag); w.Write(b); break;
                case string s: w.Write(StringTag); w.Write(s); break;
                case byte[] bytes: w.Write(BytesTag); w.Write(bytes.Length); w.Write(bytes); break;
                default: throw new ArgumentException("Unsupported parameter type " + value.GetType());
            }
        }

        private static object ReadValue(BinaryReader r)
        {
            var tag = r.ReadByte();
            switch (tag)
            {
                case NullTag: return null;
                case ByteTag: return r.ReadByte();
                case ShortTag: return r.ReadInt16();
                case IntTag: return r.ReadInt32();
                case BoolTag: return r.ReadBoolean();
                case StringTag: return r.ReadString();
                case BytesTag: return r.ReadBytes(r.ReadInt32());
                default: throw new InvalidDataException("Unknown parameter tag " + tag);
            }
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            var offset = 0;
            while (offset < buffer.Length)
            {
                var read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0) return false;
                offset += read;
            }
            return true;
        }
    }
}
