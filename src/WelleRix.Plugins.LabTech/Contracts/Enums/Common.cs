/*
 * Enumerations shared by the contracts, declared in a nested Common namespace, so other files
 * reach them through a Common or Enums alias. Most have implicit numbering from 0, so the first
 * member is also the default value; one severity enum starts at 1 and AlertType is a bit-flags
 * set. ConnectorType, HostIdentifierType and AlertType mark their members with EnumMember, while
 * the others rely on their names and implicit values.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.Enums
{
    namespace Common
    {
        /// <summary>
        /// Only one connector type is defined, and as the first member it is also the default value
        /// 0.
        /// </summary>
        [System.Serializable]
        [DataContract]
        public enum ConnectorType
        {
            [EnumMember]
            LabTech,
        };

        /// <summary>
        /// Values are implicit, so Successful is 0 and ConnectorConflict is 13; inserting a member
        /// anywhere but the end shifts every later number.
        /// </summary>
        [System.Serializable]
        [DataContract]
        public enum AgentConnectionStatus
        {
            Successful,
            InvalidAgentPassword,
            InvalidPortalCredentials,
            InvalidPortalTempKey,
            InvalidPortalAccountType,
            InactivePortalAccount,
            NoPortalAccess,
            EntityIdNotFound,
            StorageCodeNotFound,
            NetworkIssues,
            Unknown,
            AccountLocked,
            ConnectorNotSupported,
            ConnectorConflict
        };

        [System.Serializable]
        [DataContract]
        public enum HostIdentifierType
        {
            [EnumMember]
            MacAddress
        }

        /// <summary>
        /// Idle is 0 and so the default; Authenticating is 1 and Downloading is 2.
        /// </summary>
        [System.Serializable]
        [DataContract]
        public enum AlertDownloadProgress
        {
            Idle,
            Authenticating,
            Downloading
        }

        /// <summary>
        /// Unknown is 0, so an unset instance reads as Unknown; Us is 1 and Eu is 2.
        /// </summary>
        [System.Serializable]
        [DataContract]
        public enum ApiInstance
        {
            Unknown,
            Us,
            Eu,
        }

        /// <summary>
        /// Numbering starts at 1, so Warning is 2 and Error is 3, and the default value 0 has no
        /// name.
        /// </summary>
        [System.Serializable]
        [DataContract]
        public enum ConnectWiseSeverity
        {
            Info = 1,
            Warning,
            Error
        }

        /// <summary>
        /// Each member is one distinct bit, so values combine with bitwise OR, e.g. BackupFailed |
        /// BackupWarning is 2 | 8 = 10. The highest bit used is 29, so bit 30 is the last positive
        /// bit left in a signed int.
        /// </summary>
        [System.Serializable]
        [DataContract]
        [System.Flags]
        public enum AlertType
        {
            /// <summary>
            /// Zero means no type is selected; HasFlag(None) is true for every value.
            /// </summary>
            [EnumMember]
            None = 0,
            [EnumMember]
            BackupSuccess = 1 << 0,
            [EnumMember]
            BackupFailed = 1 << 1,
            [EnumMember]
            BackupSkipped = 1 << 2,
            [EnumMember]
            BackupWarning = 1 << 3,
            [EnumMember]
            OffsiteSuccess = 1 << 4,
            [EnumMember]
            OffsiteFailed = 1 << 5,
            [EnumMember]
            OffsiteSkipped = 1 << 6,
            [EnumMember]
            OffsiteWarning = 1 << 7,
            [EnumMember]
            RestoreSuccess = 1 << 8,
            [EnumMember]
            RestoreFailed = 1 << 9,
            [EnumMember]
            RestoreWarning = 1 << 10,
            [EnumMember]
            VerificationSuccess = 1 << 11,
            [EnumMember]
            VerificationFailed = 1 << 12,
            [EnumMember]
            VerificationSkipped = 1 << 13,
            [EnumMember]
            VerificationWarning = 1 << 14,
            [EnumMember]
            SandboxSuccess = 1 << 15,
            [EnumMember]
            SandboxFailed = 1 << 16,
            [EnumMember]
            SandboxWarning = 1 << 17,
            [EnumMember]
            BootSuccess = 1 << 18,
            [EnumMember]
            BootFailed = 1 << 19,
            [EnumMember]
            BootWarning = 1 << 20,
            [EnumMember]
            AgentDisconnected = 1 << 21,
            [EnumMember]
            AgentReconnected = 1 << 22,
            [EnumMember]
            FreeSpaceLow = 1 << 23,
            [EnumMember]
            FreeSpaceNormal = 1 << 24,
            [EnumMember]
            HostAgentDisconnection = 1 << 25,
            [EnumMember]
            OffsiteServerDisconnected = 1 << 26,
            [EnumMember]
            OffsiteServerReconnected = 1 << 27,
            [EnumMember]
            OffsiteServerFreeSpaceLow = 1 << 28,
            /// <summary>
            /// 1 &lt;&lt; 29 equals 536870912, the largest member value.
            /// </summary>
            [EnumMember]
            OffsiteServerFreeSpaceNormal = 1 << 29,
        }
    }
}
