using System;
using System.Runtime.CompilerServices;

namespace Telbebex.Tests
{
    internal static class TestEnvironment
    {
        /// <summary>
        /// Points the online-services client at this machine before ConnectionConsts is first touched.
        /// </summary>
        [ModuleInitializer]
        internal static void Initialize()
        {
            Environment.SetEnvironmentVariable("OnlineServices", "Development");
        }
    }
}
