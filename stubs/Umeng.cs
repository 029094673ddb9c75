// Stand-in for the Umeng analytics SDK: events are written to standard output.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) => Console.WriteLine("analytics event " + eventId);
    }
}
