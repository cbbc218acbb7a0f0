// Stand-in for the host program's shared library CS_CommonAPI: reads the host's data files.
using System.IO;

namespace CS_CommonAPI
{
    public static class C_File
    {
        /// <summary>
        /// The file's text; "" when it is missing or can't be read.
        /// </summary>
        public static string GetFileContent(string In_Path)
        {
            try
            {
                return File.ReadAllText(In_Path);
            }
            catch
            {
                return "";
            }
        }
    }
}
