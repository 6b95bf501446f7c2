using System;
using System.Collections;

using global::LabTech.Interfaces;

namespace WelleRix.Plugins.LabTech.ConnectWise
{
    /// <summary>
    /// Defines the permissions.
    /// </summary>
    // ReSharper disable once ArrangeThisQualifier
    public class Permissions : IPermissions
    {
        private IControlCenter Host;

        /// <summary>
        /// Gets name of plugin
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return Globals.Name + @" - v" + Globals.Version; }
        }
        /// <summary>
        /// Called when [plugin load].
        /// </summary>
        /// <param name="controlCenter">The control center.</param>
        public void Initialize(IControlCenter controlCenter)
        {
            // Holds the control center from Initialize until Decommision clears it.
            this.Host = controlCenter;
        }
        /// <summary>
        /// Called when unloading this instance.
        /// </summary>
        public void Decommision()
        {
            // Drops the host reference so it is not held after unload.
            this.Host = null;
        }
        /// <summary>
        /// This method is called for all permissions
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="isSuperAdmin">if set to <c>true</c> [is super admin].</param>
        /// <param name="userClasses">The user classes.</param>
        /// <returns></returns>
        public Hashtable GetPermissionSet(int userId, bool isSuperAdmin, string userClasses)
        {
            // Builds a new, empty table on every call whatever userId, isSuperAdmin and
            // userClasses are, so no permissions are granted and callers cannot share changes
            // through it.
            return new Hashtable();
        }
    }
}
