using System;
using System.Runtime.InteropServices;

namespace VelmeTra.Models
{
    /// <summary>
    /// The body of the initialisation request (code 2): the company, the connection string of its
    /// database, the initialisation flags and the ERP user's login, texts as NUL-padded UTF-8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class cInitialiseServerParams
    {
        public int nCoId;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
        public byte[] szConnectionString;

        public InitFlags InitFlag;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public byte[] szUser;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public byte[] szPass;
    }
}
