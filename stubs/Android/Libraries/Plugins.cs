// Stand-ins of the Plugin.Connectivity, Plugin.CurrentActivity and Plugin.LatestVersion libraries: the phone is
// online; the current activity is the one the app's lifecycle callbacks set; there is no app store to ask, so
// the installed version is the latest.
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Abstractions.IConnectivity Current { get; } = new Abstractions.Connectivity();
    }

    namespace Abstractions
    {
        public interface IConnectivity { bool IsConnected { get; } }
        class Connectivity : IConnectivity { public bool IsConnected => true; }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }
        public Context AppContext => Application.Context;
    }
}

namespace Plugin.LatestVersion
{
    public interface ILatestVersion
    {
        string InstalledVersionNumber { get; }
        Task<bool> IsUsingLatestVersion();
        Task<string> GetLatestVersionNumber();
        Task OpenAppInStore();
    }

    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new LatestVersionImplementation();
    }

    class LatestVersionImplementation : ILatestVersion
    {
        public string InstalledVersionNumber => "1.0.0";
        public Task<bool> IsUsingLatestVersion() => Task.FromResult(true);
        public Task<string> GetLatestVersionNumber() => Task.FromResult(InstalledVersionNumber);
        public Task OpenAppInStore() => Task.CompletedTask;
    }
}
