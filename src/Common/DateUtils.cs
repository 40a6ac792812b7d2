using System;

namespace Common
{
    public static class DateUtils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, as a web page sends them, to local time.
        /// </summary>
        public static DateTime ConvertLongDateTime(long milliseconds)
        {
            return Epoch.AddMilliseconds(milliseconds).ToLocalTime();
        }
    }
}
