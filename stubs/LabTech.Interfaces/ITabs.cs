// Stand-in for ConnectWise Automate's ITabs: the members that Tabs implements.
using System.Windows.Forms;

namespace LabTech.Interfaces
{
    public interface ITabs
    {
        string Name { get; }

        void Initialize(IControlCenter controlCenter);

        void Decommision();

        TabPage AlertsInit();

        void AlertsClose();

        TabPage ConfigInit();

        void ConfigClose();

        TabPage ClientInit(int id);

        void ClientClose(int id);

        TabPage LocationInit(int id);

        void LocationClose(int id);

        TabPage ComputerInit(int id);

        void ComputerClose(int id);

        TabPage DeviceInit(int id);

        void DeviceClose(int id);

        TabPage GroupInit(int id);

        void GroupClose(int id);

        TabPage TicketInit(int id);

        void TicketClose(int id);

        TabPage SearchInit();

        void SearchClose();

        TabPage MonitorsInit();

        void MonitorsClose();
    }
}
