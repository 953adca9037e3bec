/*
 * An exception carrying an error code, kept in a static field that each new instance overwrites.
 */
using System;

namespace Assets.Scripts.Accessory
{
    public class TimeCheckException : Exception
    {
        public static int ErrorCode;

        public TimeCheckException(int errorCode)
        {
            ErrorCode = errorCode;
        }
    }
}
