/*
 * Holds the application version as a compile-time string constant.
 */
using System;

namespace Agilent.SYVOTOR.NPR
{
    class AppVersionInfo
    {
        public const string Version = "1.0.43.0";

        public AppVersionInfo()
        {
        }
    }
}
