// Stand-in for ConnectWise Automate's IControlCenter: only the SQL members the plug-in calls.
using System.Data;

namespace LabTech.Interfaces
{
    public interface IControlCenter
    {
        DataSet GetDataSet(string sql);

        int SetSQL(string sql);
    }
}
