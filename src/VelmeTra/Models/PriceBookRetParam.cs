using System;
using System.Runtime.InteropServices;

namespace VelmeTra.Models
{
    /// <summary>
    /// The body of the reply to a price-book request (code 19): the rate.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class PriceBookRetParam
    {
        public double dRate;
    }
}
