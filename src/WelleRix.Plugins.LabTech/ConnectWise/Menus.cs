using System;
using System.Windows.Forms;

using global::LabTech.Interfaces;

namespace WelleRix.Plugins.LabTech.ConnectWise
{
    /// <summary>
    /// Lannoto LabTech Plugin Toolbar buttons
    /// </summary>
    // ReSharper disable once ArrangeThisQualifier
    public class Menus : IMenu
    {
        private IControlCenter Host;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            // Gives the name with the version appended, e.g. "X - v3" when Globals.Name is "X" and
            // Globals.Version is 3; a fractional version is formatted with the current culture.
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
            // Drops the host reference so this instance no longer holds it after unload.
            this.Host = null;
        }
        /// <summary>
        /// Creates the view menu items.
        /// </summary>
        /// <returns></returns>
        public MenuItem[] CreateViewMenu()
        {
            // Null means no view menu items; callers must accept null rather than an empty array.
            return null;
        }
        /// <summary>
        /// Create the main menu items.
        /// </summary>
        /// <returns></returns>
        public MenuItem[] CreateMainMenu()
        {
            return null;
        }
        /// <summary>
        /// Create the tool menu items.
        /// </summary>
        /// <returns></returns>
        public MenuItem[] CreateToolsMenu()
        {
            return null;
        }
    }
}
