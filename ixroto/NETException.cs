/*
 * Exception type that only passes its message to the base.
 */
using System;

namespace ixroto
{
    public class NETException : Exception
    {
        public NETException(string msg)
            : base(msg)
        { }
    }
}
