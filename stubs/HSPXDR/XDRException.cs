// Stands in for the HSPXDR library: the error a message throws when a stream does not hold it.
using System;

namespace HSPXDR
{
    public class XDRException : Exception
    {
        public XDRException(string message)
            : base(message)
        {
        }
    }
}
