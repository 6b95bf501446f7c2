// Stand-in for ConnectWise Automate's ComputerInfo.
namespace LabTech.Interfaces
{
    public class ComputerInfo
    {
        public int ComputerID { get; set; }

        public int ClientID { get; set; }

        public int LocationID { get; set; }
    }
}
