/*
 * Contract for starting and stopping alert downloads and raising download and progress events.
 * Download takes a single object state argument.
 */
using WelleRix.Plugins.LabTech.Providers;

namespace WelleRix.Plugins.LabTech.Contracts.Interfaces
{
    public interface IAlertDownloadProvider
    {
        void Start();

        void Stop();

        void Download(object state);

        event AlertDownloadProvider.AlertDownloadHandler OnDownload;

        event AlertDownloadProvider.AlertProgressHandler OnProgress;
    }
}
