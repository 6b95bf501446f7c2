// Stand-in for ConnectWise Automate's IPlugin: the members that Plugin implements.
namespace LabTech.Interfaces
{
    public interface IPlugin
    {
        string Name { get; }

        string Author { get; }

        int Version { get; }

        string About { get; }

        string Filename { get; set; }

        string hMD5 { get; set; }

        bool IsCompatible(IControlCenter objhost);

        bool Install(IControlCenter objhost);

        bool Remove(IControlCenter objhost);

        bool IsLicensed(IControlCenter objhost);

        bool IsLicensed();
    }
}
