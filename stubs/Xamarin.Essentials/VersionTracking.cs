// Stand-in for Xamarin.Essentials' VersionTracking, which a platform gives (its netstandard build throws): the running program's version.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        public static string CurrentVersion => (Assembly.GetEntryAssembly() ?? typeof(VersionTracking).Assembly).GetName().Version.ToString();
    }
}
