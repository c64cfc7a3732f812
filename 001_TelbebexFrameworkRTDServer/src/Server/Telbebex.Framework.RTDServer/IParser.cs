using System;

namespace Telbebex.Framework.RTDServer
{
    public interface IParser
    {
        Object ExecuteQuery(Array parameters);
        bool DebugMode { get; set; }
    }
}
