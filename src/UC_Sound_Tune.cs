/*
 * Builds and sends the byte commands this component exchanges through C_Client.SendData, and
 * declares data contracts for package and model lists. Each MainData sender copies a fixed
 * six-byte command array into a new buffer, appends the UTF-8 bytes of its argument, and sends the
 * buffer to DataCenter.ComponentID; the getters decode the reply bytes as UTF-8 text. main_window
 * and main_entry hold the objects UC_Power_Audio creates and registers, so other code can reach
 * the page and its window.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace UC_Sound_Tune
{
    public static class MainData
    {
        /// <summary>
        /// All these arrays are six bytes long and start with the same four bytes; each sender puts
        /// its payload directly after the array, with no length field or separator.
        /// </summary>
        public static byte[] CMD_UI_Get_IsSupport = new byte[] { 128, 101, 0x83, 0x84, 0x01, 0x01 };
        public static byte[] CMD_UI_Get_ComboBoxList = new byte[] { 128, 101, 0x83, 0x84, 0x01, 0x02 };
        public static byte[] CMD_UI_Get_ComboBoxSelectIndex = new byte[] { 128, 101, 0x83, 0x84, 0x01, 0x03 };
        public static byte[] CMD_UI_Set_WriteLog = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x01 };
        public static byte[] CMD_UI_Set_RegKey = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x02 };

        public static byte[] CMD_UI_Set_ComboBoxSpeSelectIndex = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x03 };
        public static byte[] CMD_UI_Set_ComboBoxMicSelectIndex = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x04 };
        public static byte[] CMD_UI_Set_SoundDeviceChange = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x05 };
        public static byte[] CMD_UI_Set_ULState = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x06 };
        public static byte[] CMD_UI_Set_DLState = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x07 };
        public static byte[] CMD_UI_Set_WisperState = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x08 };
        public static byte[] CMD_UI_Set_ListenNormalizeState = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x09 };

        public static byte[] CMD_UI_Set_Overwolf = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x10 };
        public static byte[] CMD_UI_Set_AI_Engine = new byte[] { 128, 101, 0x83, 0x84, 0x02, 0x11 };
        /// <summary>
        /// Unlike the other commands this one is private, so Get_Pro_Mic_Is_Internal is the only
        /// way to send it.
        /// </summary>
        private static byte[] CMD_Pro_Get_Mic_Is_Internal = new byte[] { 128, 101, 0x83, 0x84, 0x01, 0x04 };
        /// <summary>
        /// Written in hex, but 0x80 and 0x65 equal the 128 and 101 that open the other arrays.
        /// </summary>
        public static byte[] CMD_UI_Send_TabClick = new byte[] { 0x80, 0x65, 0x83, 0x84, 0x03, 0x02 };
        public static MainWindow main_window;
        public static UC_Power_Audio main_entry;
        /// <summary>
        /// The text "disk full" is sent as the command bytes followed by the UTF-8 bytes of "UC
        /// disk full"; the reply is not used.
        /// </summary>
        public static void WriteErrorLog(string Value)
        {
            Value = "UC " + Value;
            byte[] dCMD_Pro_Set_WriteLog = UTF8Encoding.UTF8.GetBytes(Value);
            // The buffer is sized to command plus payload, so the second copy starts exactly at
            // offset 6 and fills the rest.
            byte[] data = new byte[CMD_UI_Set_WriteLog.Length + dCMD_Pro_Set_WriteLog.Length];
            Buffer.BlockCopy(CMD_UI_Set_WriteLog, 0, data, 0, CMD_UI_Set_WriteLog.Length);
            Buffer.BlockCopy(dCMD_Pro_Set_WriteLog, 0, data, CMD_UI_Set_WriteLog.Length, dCMD_Pro_Set_WriteLog.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }
        public static void SetRegKey(string KeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string RegInfo = "";
            // The three parts are joined with ';', so SetRegKey("A", "B", 5, kind) sends "A;B;5",
            // with the value sent as its ToString text.
            RegInfo = KeyPath + ";" + KeyName + ";" + KeyValue.ToString();

            byte[] dCMD_Pro_Set_RegKey = UTF8Encoding.UTF8.GetBytes(RegInfo);
            byte[] data = new byte[CMD_UI_Set_RegKey.Length + dCMD_Pro_Set_RegKey.Length];
            Buffer.BlockCopy(CMD_UI_Set_RegKey, 0, data, 0, CMD_UI_Set_RegKey.Length);
            Buffer.BlockCopy(dCMD_Pro_Set_RegKey, 0, data, CMD_UI_Set_RegKey.Length, dCMD_Pro_Set_RegKey.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }
        public static void Set_AI_Engine(object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string RegInfo = "";
            // Only the value's text is sent, with no key path.
            RegInfo = KeyValue.ToString();

            byte[] dCMD_Pro_Set_AI_Engine = UTF8Encoding.UTF8.GetBytes(RegInfo);
            byte[] data = new byte[CMD_UI_Set_AI_Engine.Length + dCMD_Pro_Set_AI_Engine.Length];
            Buffer.BlockCopy(CMD_UI_Set_AI_Engine, 0, data, 0, CMD_UI_Set_AI_Engine.Length);
            Buffer.BlockCopy(dCMD_Pro_Set_AI_Engine, 0, data, CMD_UI_Set_AI_Engine.Length, dCMD_Pro_Set_AI_Engine.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }

        /// <summary>
        /// 取得內容物
        /// </summary>
        public static string GetComboBoxList(int type)
        {
            // type goes out as decimal text, so 12 adds the two bytes of "12" and makes an
            // eight-byte buffer.
            byte[] dCMD_Pro_Get_ComboBoxList = UTF8Encoding.UTF8.GetBytes(type.ToString());
            byte[] data = new byte[CMD_UI_Get_ComboBoxList.Length + dCMD_Pro_Get_ComboBoxList.Length];
            Buffer.BlockCopy(CMD_UI_Get_ComboBoxList, 0, data, 0, CMD_UI_Get_ComboBoxList.Length);
            Buffer.BlockCopy(dCMD_Pro_Get_ComboBoxList, 0, data, CMD_UI_Get_ComboBoxList.Length, dCMD_Pro_Get_ComboBoxList.Length);
            byte[] rData = C_Client.SendData(DataCenter.ComponentID, data);

            string Return = UTF8Encoding.UTF8.GetString(rData);
            // Every double quote in the reply is removed, including any inside entries.
            Return = Return.Replace("\"", "");
            return Return;
        }

        /// <summary>
        /// 取得選取的索引
        /// </summary>
        public static string GetComboBoxSelect(int type)
        {
            // Same request framing as GetComboBoxList, but the reply below is returned as decoded,
            // quotes included.
            byte[] dCMD_Pro_Get_Index = UTF8Encoding.UTF8.GetBytes(type.ToString());
            byte[] data = new byte[CMD_UI_Get_ComboBoxSelectIndex.Length + dCMD_Pro_Get_Index.Length];
            Buffer.BlockCopy(CMD_UI_Get_ComboBoxSelectIndex, 0, data, 0, CMD_UI_Get_ComboBoxSelectIndex.Length);
            Buffer.BlockCopy(dCMD_Pro_Get_Index, 0, data, CMD_UI_Get_ComboBoxSelectIndex.Length, dCMD_Pro_Get_Index.Length);
            byte[] rData = C_Client.SendData(DataCenter.ComponentID, data);

            return UTF8Encoding.UTF8.GetString(rData);
        }

        /// <summary>
        /// 設定喇叭選取的索引
        /// </summary>
        public static void SetComboBoxSpeSelect(int select)
        {
            // The index is sent as decimal text with no range check, so -1 goes out as the two
            // bytes of "-1".
            byte[] dCMD_Pro_Get_SetIndex = UTF8Encoding.UTF8.GetBytes(select.ToString());
            byte[] data = new byte[CMD_UI_Set_ComboBoxSpeSelectIndex.Length + dCMD_Pro_Get_SetIndex.Length];
            Buffer.BlockCopy(CMD_UI_Set_ComboBoxSpeSelectIndex, 0, data, 0, CMD_UI_Set_ComboBoxSpeSelectIndex.Length);
            Buffer.BlockCopy(dCMD_Pro_Get_SetIndex, 0, data, CMD_UI_Set_ComboBoxSpeSelectIndex.Length, dCMD_Pro_Get_SetIndex.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }

        /// <summary>
        /// 設定麥克風選取的索引
        /// </summary>
        public static void SetComboBoxMicSelect(int select)
        {
            // Same framing as the speaker setter, using the microphone command.
            byte[] dCMD_Pro_Get_SetIndex = UTF8Encoding.UTF8.GetBytes(select.ToString());
            byte[] data = new byte[CMD_UI_Set_ComboBoxMicSelectIndex.Length + dCMD_Pro_Get_SetIndex.Length];
            Buffer.BlockCopy(CMD_UI_Set_ComboBoxMicSelectIndex, 0, data, 0, CMD_UI_Set_ComboBoxMicSelectIndex.Length);
            Buffer.BlockCopy(dCMD_Pro_Get_SetIndex, 0, data, CMD_UI_Set_ComboBoxMicSelectIndex.Length, dCMD_Pro_Get_SetIndex.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }
        public static void SetSoundDeviceChange()
        {
            // This command carries no payload; the fixed array itself is sent.
            C_Client.SendData(DataCenter.ComponentID, CMD_UI_Set_SoundDeviceChange);
        }
        public static void SetULState(bool select)
        {
            // bool.ToString gives "True" or "False", so the buffer is 6 + 4 = 10 bytes for true
            // and 11 for false.
            byte[] dCMD_Pro_set_SetULState = UTF8Encoding.UTF8.GetBytes(select.ToString());
            byte[] data = new byte[CMD_UI_Set_ULState.Length + dCMD_Pro_set_SetULState.Length];
            Buffer.BlockCopy(CMD_UI_Set_ULState, 0, data, 0, CMD_UI_Set_ULState.Length);
            Buffer.BlockCopy(dCMD_Pro_set_SetULState, 0, data, CMD_UI_Set_ULState.Length, dCMD_Pro_set_SetULState.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }
        public static void SetDLState(bool select)
        {
            if (select == false)
            {
                // Skipping one frame makes frame 0 the method that called SetDLState, logged as
                // Type.Method, or "unknown" when no method is available; only false values are
                // logged.
                var tmp_StackTrace = new System.Diagnostics.StackTrace(1, false);
                var tmp_Frame = tmp_StackTrace.GetFrame(0);
                string tmp_CallerInfo = tmp_Frame?.GetMethod() != null ? (tmp_Frame.GetMethod().DeclaringType?.Name + "." + tmp_Frame.GetMethod().Name) : "unknown";
                WriteErrorLog("SetDLState(False) caller=" + tmp_CallerInfo);
            }
            // When the log is written, it goes out as its own send before the state command.
            byte[] dCMD_Pro_set_SetDLState = UTF8Encoding.UTF8.GetBytes(select.ToString());
            byte[] data = new byte[CMD_UI_Set_DLState.Length + dCMD_Pro_set_SetDLState.Length];
            Buffer.BlockCopy(CMD_UI_Set_DLState, 0, data, 0, CMD_UI_Set_DLState.Length);
            Buffer.BlockCopy(dCMD_Pro_set_SetDLState, 0, data, CMD_UI_Set_DLState.Length, dCMD_Pro_set_SetDLState.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }
        public static void SetWisperState(bool select)
        {
            // Same framing as SetULState: 10 bytes for true, 11 for false.
            byte[] dCMD_Pro_set_SetWisperState = UTF8Encoding.UTF8.GetBytes(select.ToString());
            byte[] data = new byte[CMD_UI_Set_WisperState.Length + dCMD_Pro_set_SetWisperState.Length];
            Buffer.BlockCopy(CMD_UI_Set_WisperState, 0, data, 0, CMD_UI_Set_WisperState.Length);
            Buffer.BlockCopy(dCMD_Pro_set_SetWisperState, 0, data, CMD_UI_Set_WisperState.Length, dCMD_Pro_set_SetWisperState.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }
        public static void SetListenNormalizeState(bool select)
        {
            byte[] dCMD_Pro_set_SetListenNormalizeState = UTF8Encoding.UTF8.GetBytes(select.ToString());
            byte[] data = new byte[CMD_UI_Set_ListenNormalizeState.Length + dCMD_Pro_set_SetListenNormalizeState.Length];
            Buffer.BlockCopy(CMD_UI_Set_ListenNormalizeState, 0, data, 0, CMD_UI_Set_ListenNormalizeState.Length);
            Buffer.BlockCopy(dCMD_Pro_set_SetListenNormalizeState, 0, data, CMD_UI_Set_ListenNormalizeState.Length, dCMD_Pro_set_SetListenNormalizeState.Length);
            C_Client.SendData(DataCenter.ComponentID, data);
        }
        public static void SendTabClick()
        {
            // Sent as the bare command, with no payload.
            C_Client.SendData(DataCenter.ComponentID, CMD_UI_Send_TabClick);
        }

        /// <summary>
        /// 查詢麥克風是否為內建麥克風
        /// </summary>
        public static string Get_Pro_Mic_Is_Internal(string str_DeviceName)
        {
            // The device name's UTF-8 bytes follow the command; non-ASCII characters take more
            // than one byte each.
            byte[] dCMD_UI_Puts_MicIsInternal = UTF8Encoding.UTF8.GetBytes(str_DeviceName);
            byte[] data = new byte[CMD_Pro_Get_Mic_Is_Internal.Length + dCMD_UI_Puts_MicIsInternal.Length];
            Buffer.BlockCopy(CMD_Pro_Get_Mic_Is_Internal, 0, data, 0, CMD_Pro_Get_Mic_Is_Internal.Length);
            Buffer.BlockCopy(dCMD_UI_Puts_MicIsInternal, 0, data, CMD_Pro_Get_Mic_Is_Internal.Length, dCMD_UI_Puts_MicIsInternal.Length);
            byte[] rData = C_Client.SendData(DataCenter.ComponentID, data);

            // The reply is returned as plain text for the caller to interpret.
            return UTF8Encoding.UTF8.GetString(rData);
        }
    }
    /// <summary>
    /// DataMember names here are fixed strings equal to the property names, so renaming a property
    /// keeps its serialized key.
    /// </summary>
    [DataContract]
    public class PackageDataV1
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { set; get; }
        [DataMember(Name = "UpdateStatus")]
        public int UpdateStatus { set; get; }
        [DataMember(Name = "Mode")]
        public string Mode { set; get; }
        [DataMember(Name = "InstructionURL")]
        public string InstructionURL { set; get; }
        [DataMember(Name = "DefinePackage")]
        public List<PackageDetailV1> DefinePackage { set; get; }
    }
    [DataContract]
    public class PackageDetailV1
    {
        [DataMember(Name = "Modify")]
        public string Modify { set; get; }
        [DataMember(Name = "Component")]
        public string Component { set; get; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { set; get; }
        [DataMember(Name = "TypeID")]
        public Enum_DefineTypeID TypeID { set; get; }
        [DataMember(Name = "Description")]
        public string Description { set; get; }
        [DataMember(Name = "InstructionURL")]
        public string InstructionURL { set; get; }
    }

    /// <summary>
    /// Without a Name, each member is serialized under its property name, so renaming a property
    /// here changes the key that is written and expected.
    /// </summary>
    [DataContract]
    public class Sound_Tune_List
    {
        [DataMember]
        public string UpdateDate { set; get; }

        [DataMember]
        public List<string> ThreeMic { set; get; }
        [DataMember]
        public List<string> TwoMic { set; get; }
        [DataMember]
        public List<string> SupportModel { set; get; }
        [DataMember]
        public List<string> SupportFamily { set; get; }

        [DataMember]
        public List<string> ThreeMicModel { set; get; }
        [DataMember]
        public List<string> TwoMicModel { set; get; }
    }
}
