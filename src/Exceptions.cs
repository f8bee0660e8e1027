/*
 * Exception types with no members of their own; callers tell the failures apart by type alone.
 */
using System;

namespace CalviMex
{
    // Errors thrown by AdbService.Execute and its callers.

    class DeviceOffLine : Exception
    {
    }

    class ADBProblem : Exception
    {
    }

    class ADBTimeOut : Exception
    {
    }

    class AdbNotExist : Exception
    {
    }

    class BadCommand : Exception
    {
        /// <summary>
        /// The message is the command appended to a fixed prefix.
        /// </summary>
        public BadCommand(string cmd)
            : base("bad adb command: " + cmd)
        {
        }
    }
}
