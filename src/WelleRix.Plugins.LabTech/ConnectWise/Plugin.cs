using System;

namespace WelleRix.Plugins.LabTech.ConnectWise
{
    using global::LabTech.Interfaces;

    /// <summary>
    /// Defines the plugin class for Lannoto LabTech.
    /// </summary>
    // ReSharper disable once ArrangeThisQualifier
    // ReSharper disable once CheckNamespace
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return Globals.Name; }
        }
        /// <summary>
        /// Gets the author.
        /// </summary>
        /// <value>
        /// The author.
        /// </value>
        public string Author
        {
            get { return Globals.Author; }
        }
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public int Version
        {
            // If Globals.Version carries a fraction, the cast truncates it toward zero, so 2.7 is
            // reported as 2 while the Name strings of Menus and Permissions show the full value.
            get { return (int) Globals.Version; }
        }
        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <value>
        /// The information.
        /// </value>
        public string About
        {
            get { return Globals.About; }
        }
        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        /// <value>
        /// The filename.
        /// </value>
        public string Filename { get; set; }
        /// <summary>
        /// Gets or sets the h MD5.
        /// </summary>
        /// <value>
        /// The h MD5.
        /// </value>
        public string hMD5 { get; set; }

        /// <summary>
        /// Called before the plugin is imported.
        /// </summary>
        /// <param name="objhost">The <see cref="IControlCenter" /> host.</param>
        /// <returns></returns>
        public bool IsCompatible(IControlCenter objhost)
        {
            // objhost is not read, so every host, including null, is accepted.
            return true;
        }

        /// <summary>
        /// Installs the specified objhost.
        /// </summary>
        /// <param name="objhost">The <see cref="IControlCenter" /> host.</param>
        /// <returns></returns>
        public bool Install(IControlCenter objhost)
        {
            // Reports success without using objhost, so installing has no setup to undo.
            return true;
        }
        /// <summary>
        /// Removes the specified objhost.
        /// </summary>
        /// <param name="objhost">The <see cref="IControlCenter" /> host.</param>
        /// <returns></returns>
        public bool Remove(IControlCenter objhost)
        {
            // Reports success without using objhost; Install creates nothing that removal would
            // need to clear.
            return true;
        }
        /// <summary>
        /// Determines whether this instance is licensed the specified objhost.
        /// </summary>
        /// <param name="objhost">The objhost.</param>
        /// <returns>
        ///   <c>true</c> if this instance is licensed the specified objhost; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLicensed(IControlCenter objhost)
        {
            // Both IsLicensed overloads return true whatever host is given, so the result never
            // depends on objhost.
            return true;
        }
        /// <summary>
        /// Determines whether this instance is licensed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is licensed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLicensed()
        {
            return true;
        }
    }
}
