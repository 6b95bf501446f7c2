// Stand-in for ConnectWise Automate's IMenu: the members that Menus implements.
using System.Windows.Forms;

namespace LabTech.Interfaces
{
    public interface IMenu
    {
        string Name { get; }

        void Initialize(IControlCenter controlCenter);

        void Decommision();

        MenuItem[] CreateViewMenu();

        MenuItem[] CreateMainMenu();

        MenuItem[] CreateToolsMenu();
    }
}
