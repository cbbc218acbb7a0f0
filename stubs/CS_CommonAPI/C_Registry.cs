// Stand-in for the host program's shared library CS_CommonAPI: reads the host's registry.
using Microsoft.Win32;
using System;

namespace CS_CommonAPI
{
    public static class C_Registry
    {
        /// <summary>
        /// The host's own key; every component keeps its values below it.
        /// </summary>
        public const string str_RootPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\";

        /// <summary>
        /// Value In_Name of the host's key In_Path as text; "" when absent.
        /// </summary>
        public static string GetKeyValue(string In_Path, string In_Name)
        {
            return GetExternKeyValue(str_RootPath + In_Path, In_Name);
        }

        /// <summary>
        /// Value In_Name of the host's key In_Path as a number; 0 when absent or not a number.
        /// </summary>
        public static int GetKeyIntValue(string In_Path, string In_Name)
        {
            int tmp_Value = 0;
            try
            {
                tmp_Value = Convert.ToInt32(ReadValue(str_RootPath + In_Path, In_Name));
            }
            catch { }
            return tmp_Value;
        }

        /// <summary>
        /// Value In_Name of HKEY_LOCAL_MACHINE\In_Path as text; "" when absent.
        /// </summary>
        public static string GetExternKeyValue(string In_Path, string In_Name)
        {
            return Convert.ToString(ReadValue(In_Path, In_Name));
        }

        /// <summary>
        /// True when the host's key In_Path exists, or when its last part names a value of the key
        /// before it.
        /// </summary>
        public static bool IsKeyExist(string In_Path)
        {
            string tmp_Path = (str_RootPath + In_Path).TrimEnd('\\');
            try
            {
                using (RegistryKey tmp_Key = Registry.LocalMachine.OpenSubKey(tmp_Path))
                {
                    if (tmp_Key != null)
                    {
                        return true;
                    }
                }
                int tmp_Index = tmp_Path.LastIndexOf('\\');
                return ReadValue(tmp_Path.Substring(0, tmp_Index), tmp_Path.Substring(tmp_Index + 1)) != null;
            }
            catch
            {
                return false;
            }
        }

        private static object ReadValue(string In_Path, string In_Name)
        {
            try
            {
                using (RegistryKey tmp_Key = Registry.LocalMachine.OpenSubKey(In_Path.TrimEnd('\\')))
                {
                    return tmp_Key?.GetValue(In_Name);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
