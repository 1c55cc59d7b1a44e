// Stand-in for Unity's UNet (UnityEngine.Networking), not Unity itself: a loopback in one process
// with no server. The host sets isServer, isLocalPlayer and the active flags; a command written by
// a client is read back and handed to the handler registered for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }

    public static class NetworkServer { public static bool active; }
    public static class NetworkClient { public static bool active; }

    public static class NetworkCRC
    {
        public static readonly Dictionary<string, int> behaviours = new Dictionary<string, int>();
        public static void RegisterBehaviour(string name, int channel) => behaviours[name] = channel;
    }

    public class NetworkIdentity : MonoBehaviour
    {
        /// <summary>
        /// A plain uint in this stub; in UNet, netId is a NetworkInstanceId.
        /// </summary>
        public uint netId;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);
        static readonly Dictionary<int, (Type type, CmdDelegate handler)> commands = new Dictionary<int, (Type, CmdDelegate)>();

        public bool isServer, isLocalPlayer;
        public uint syncVarDirtyBits;

        protected void SetSyncVar<T>(T value, ref T field, uint dirtyBit)
        {
            if (!EqualityComparer<T>.Default.Equals(value, field)) syncVarDirtyBits |= dirtyBit;
            field = value;
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func) => commands[cmdHash] = (invokeClass, func);

        /// <summary>Reads the command back (size, message type, command hash, netId) and runs its handler on the object with that netId.</summary>
        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
        {
            // Runs the handler at once in this process and ignores channelId and cmdName, unlike
            // UNet, which sends the written message to the server over that channel and runs it
            // there.
            var reader = new NetworkReader(writer.ToArray());
            reader.ReadInt16();
            reader.ReadInt16();
            var (type, handler) = commands[(int)reader.ReadPackedUInt32()];
            uint netId = reader.ReadUInt32();
            var target = Engine.Live<NetworkIdentity>().First(i => i.netId == netId);
            handler((NetworkBehaviour)target.gameObject.GetComponent(type), reader);
        }
    }

    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;
        public NetworkWriter() => writer = new BinaryWriter(stream);

        public void Write(short value) => writer.Write(value);
        public void Write(uint value) => writer.Write(value);
        public void Write(Vector3 value)
        {
            writer.Write(value.x);
            writer.Write(value.y);
            writer.Write(value.z);
        }
        /// <summary>Seven bits a byte, low bits first; the high bit says another byte follows.</summary>
        public void WritePackedUInt32(uint value)
        {
            for (; value >= 0x80; value >>= 7) writer.Write((byte)(value | 0x80));
            writer.Write((byte)value);
        }
        public byte[] ToArray() => stream.ToArray();
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;
        public NetworkReader(byte[] buffer) => reader = new BinaryReader(new MemoryStream(buffer));

        public short ReadInt16() => reader.ReadInt16();
        public uint ReadUInt32() => reader.ReadUInt32();
        public Vector3 ReadVector3() => new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = reader.ReadByte();
                value |= (uint)(b & 0x7f) << shift;
                if (b < 0x80) return value;
            }
        }
    }
}
