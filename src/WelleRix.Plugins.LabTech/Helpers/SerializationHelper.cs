/*
 * Turns objects into JSON text and back with DataContractJsonSerializer, encoding UTF-8 both ways.
 * WriteFromObject serializes against the type it is given rather than the value's runtime type,
 * and ReadToObject casts the result to T.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WelleRix.Plugins.LabTech.Helpers
{
    public static class SerializationHelper
    {
        public static string WriteFromObject(object value, Type type)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(type).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T ReadToObject<T>(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
