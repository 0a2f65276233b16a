// Stand-in for Microsoft.AppCenter (with Analytics and Crashes): no service is reached; Start does
// nothing and Crashes.TrackError writes the error to stderr.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) { }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine("Crashes.TrackError: " + exception);
        }
    }
}
