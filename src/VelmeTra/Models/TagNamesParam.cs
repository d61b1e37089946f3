using System;
using System.Runtime.InteropServices;

namespace VelmeTra.Models
{
    /// <summary>
    /// The body of the request for the company's tag names (code 63).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class TagNamesParam
    {
        public int iFlags;
    }
}
