using System;
using System.Runtime.InteropServices;

namespace VelmeTra.Models
{
    /// <summary>
    /// The body of the request for one master's details (code 15).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class MastersGetMasterParam
    {
        public int iMasterType;
        public int iMasterId;
    }
}
