/*
 * Converts objects to and from JSON text with DataContractJsonSerializer and disposes the memory
 * stream after each call.
 */
using System;
using System.Linq;
using System.Text;

using System.Runtime.Serialization.Json;
using System.IO;

namespace CALLAREL.Web.UI.WebControls.Dialogs
{
    public class JsonHelper
    {
        /// <summary>
        /// The serializer is built from the object's runtime type, so a derived object is written
        /// with its own members, and a null instance throws before anything is written.
        /// </summary>
        public static string Serialize<T>(T instance)
        {
            // Instantiate serializer
            DataContractJsonSerializer json = new DataContractJsonSerializer(instance.GetType());

            // Create memory stream from instance
            MemoryStream stream = new MemoryStream();
            json.WriteObject(stream, instance);

            // Get string from stream
            string jsonValue = Encoding.UTF8.GetString(stream.ToArray());

            // Make sure no memory is wasted
            stream.Dispose();

            return jsonValue;
        }

        public static T Deserialize<T>(string json)
        {
            // T must have a public parameterless constructor; this first instance only supplies
            // the type for the serializer and is then replaced by the deserialized object.
            T instance = Activator.CreateInstance<T>();
            MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(json));
            DataContractJsonSerializer jsonInstance = new DataContractJsonSerializer(instance.GetType());
            instance = (T)jsonInstance.ReadObject(stream);
            stream.Close();
            
            // Make sure no memory is wasted
            stream.Dispose();

            return instance;
        }
    }
}
