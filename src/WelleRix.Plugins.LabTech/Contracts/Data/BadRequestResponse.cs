/*
 * Data contract carrying the single message field of a bad-request reply.
 */
using System;
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    [Serializable]
    [DataContract]
    public class BadRequestResponse
    {
        [DataMember] public string Message { get; set; }
    }
}
