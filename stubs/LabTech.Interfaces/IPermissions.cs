// Stand-in for ConnectWise Automate's IPermissions: the members that Permissions implements.
using System.Collections;

namespace LabTech.Interfaces
{
    public interface IPermissions
    {
        string Name { get; }

        void Initialize(IControlCenter controlCenter);

        void Decommision();

        Hashtable GetPermissionSet(int userId, bool isSuperAdmin, string userClasses);
    }
}
