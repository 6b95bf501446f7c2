/*
 * Enumerations for MSP connection state and disconnect reasons, serialised as data contracts, plus
 * plain enums for CMC status, plugin tab, alert control state and mode, and HTTP methods.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    /// <summary>
    /// Members start at 1, so the default value 0 names no member.
    /// </summary>
    [DataContract]
    public enum MspConnectionStatus
    {
        [EnumMember] Disconnected = 1,

        [EnumMember] Connected = 2
    }

    [DataContract]
    public enum MspDisconnectedReason
    {
        /// <summary>
        /// After None = 0 the members are numbered implicitly, NotRegistered = 1 through
        /// AccountLocked = 10, so inserting a member mid-list shifts every later value.
        /// </summary>
        [EnumMember] None = 0,

        [EnumMember] NotRegistered,

        [EnumMember] FailedAuthentication,

        [EnumMember] NetworkIssues,

        [EnumMember] MissingPrivateKey,

        [EnumMember] SocketClosed,

        [EnumMember] FailedMspDetailsRetrieval,

        [EnumMember] InvalidPortalAccountType,

        [EnumMember] ClientNotsupported,

        [EnumMember] Unknown,

        [EnumMember] AccountLocked
    }

    public enum CmcConnectionStatus
    {
        None = 0,
        Success = 1,
        Warning = 2
    }

    public enum PluginMode
    {
        AlertTab = 0,
        ConfigurationTab = 1,
    }

    public enum AlertControlStatus
    {
        Loading = 0,
        Connected = 1,
        Disconnected = 2,
    }

    public enum AlertControlMode
    {
        Unregistered = 0,
        Registered = 1,
    }

    public enum HttpMethodType
    {
        Get = 0,
        Post = 1,
        Patch = 2,
        Put = 3,
        Delete = 4,
    }
}
