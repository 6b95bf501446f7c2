/*
 * A single access point for the six provider contracts: logging, profile folders, the CMC API, the
 * memory cache, alert download and the database, each exposed read-only.
 */
namespace WelleRix.Plugins.LabTech.Contracts.Interfaces
{
    public interface IProviderFactory
    {
        ILogProvider LogProvider { get; }

        IProfileFolderProvider ProfileFolderProvider { get; }

        ICmcApiProvider CmcApiProvider { get; }

        IMemoryCacheProvider MemoryCacheProvider { get; }

        IAlertDownloadProvider AlertDownloadProvider { get; }

        IDatabaseProvider DatabaseProvider { get; }
    }
}
