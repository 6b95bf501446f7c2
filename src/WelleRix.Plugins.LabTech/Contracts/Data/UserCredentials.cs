/*
 * Data contract for an email and password. The DataType(Password) annotation is only metadata and
 * does not change how the value is stored or serialised.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    [DataContract]
    public class UserCredentials
    {
        [DataMember] public string Email { get; set; }

        [DataMember] 
        [DataType(DataType.Password)]
        public string Password { get; set; }
    }
}
