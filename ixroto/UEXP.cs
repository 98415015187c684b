using System;

namespace ixroto
{
    public class UEXP : Exception
    {
    }
}
