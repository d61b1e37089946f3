using System;
using System.Runtime.InteropServices;

namespace VelmeTra.Models
{
    /// <summary>
    /// The header of every message to and from the ERP engine (20 bytes, little-endian): the message kind
    /// (Id), the sender's sequence number, the company, the request code (in a reply, the return code, with
    /// bit 0x01000000 set on success) and the length of the body that follows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class FocusMessageHeader
    {
        public uint Id;
        public uint Seq;
        public uint CoId;
        public uint Code;
        public int Size;
    }
}
