// Stand-in for the host program's shared library CS_CommonAPI: JSON into [DataContract] classes.
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace CS_CommonAPI
{
    public static class EX_JSON
    {
        /// <summary>
        /// The object that In_Text describes; default(T) when the text does not parse.
        /// </summary>
        public static T JSONDeSerializer<T>(string In_Text)
        {
            try
            {
                using (MemoryStream tmp_Stream = new MemoryStream(Encoding.UTF8.GetBytes(In_Text)))
                {
                    return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(tmp_Stream);
                }
            }
            catch
            {
                return default(T);
            }
        }
    }
}
