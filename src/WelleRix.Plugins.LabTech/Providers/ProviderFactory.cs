/*
 * Builds one instance of each provider when constructed and hands the same instances out through
 * read-only properties, so every consumer shares one memory cache and one log. Construction order
 * matters: the log and profile folder providers come before the API provider that takes them. All
 * the others come before the alert download provider, which receives five of them plus the control
 * center.
 */
using WelleRix.Plugins.LabTech.Contracts.Interfaces;

namespace WelleRix.Plugins.LabTech.Providers
{
    using global::LabTech.Interfaces;

    public class ProviderFactory : IProviderFactory
    {
        public ProviderFactory(IControlCenter controlCenter)
        {
            this.LogProvider = new LogProvider();
            this.ProfileFolderProvider = new ProfileFolderProvider();
            this.CmcApiProvider = new CmcApiProvider(this.LogProvider, this.ProfileFolderProvider);
            this.MemoryCacheProvider = new MemoryCacheProvider();
            this.DatabaseProvider = new DatabaseProvider(controlCenter);
            this.AlertDownloadProvider = new AlertDownloadProvider(
                this.LogProvider,
                this.ProfileFolderProvider,
                this.CmcApiProvider,
                this.MemoryCacheProvider,
                this.DatabaseProvider,
                controlCenter);
        }

        public ILogProvider LogProvider { get; }

        public IProfileFolderProvider ProfileFolderProvider { get; }

        public ICmcApiProvider CmcApiProvider { get; }

        public IMemoryCacheProvider MemoryCacheProvider { get; }

        public IAlertDownloadProvider AlertDownloadProvider { get; }

        public IDatabaseProvider DatabaseProvider { get; }
    }
}
