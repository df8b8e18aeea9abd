/*
 * Supplies the current time through a shared static provider that reports the system clock in UTC.
 */
using System;
using UnityEngine;

namespace Shared
{
    public static class ServerTime
    {
        public static RealTimeProvider S = new RealTimeProvider();
    }

    public class RealTimeProvider
    {
        public DateTime DateTime
        {
            get
            {
                return DateTime.UtcNow;
            }
        }
    }
}
