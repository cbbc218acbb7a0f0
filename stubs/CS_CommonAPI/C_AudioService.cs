// Stand-in for the host program's background audio service, which is not here. It answers the
// Sound Tune commands from its own state: its own devices (one speaker, one built-in microphone
// array, one headset microphone), the indexes last set, and the host's registry values that the
// service writes for the panel. It touches no sound device.
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace CS_CommonAPI
{
    internal static class C_AudioService
    {
        private static readonly byte[] Header = new byte[] { 0x80, 0x65, 0x83, 0x84 };
        private static readonly object Lock = new object();
        private static readonly List<string> Speakers = new List<string> { "Speakers (Stand-in Audio)" };
        private static readonly List<string> Microphones = new List<string> { "Microphone Array (Stand-in Audio)", "Headset Microphone (Stand-in Audio)" };
        private static readonly List<string> InternalMicrophones = new List<string> { "Microphone Array (Stand-in Audio)" };
        private static int SpeakerIndex = 0;
        private static int MicrophoneIndex = 0;

        /// <summary>
        /// One command: the 4 header bytes, a group byte, a command byte, then a UTF-8 payload.
        /// </summary>
        internal static byte[] Receive(int In_Sender, byte[] In_Data)
        {
            if (In_Data == null || In_Data.Length < 6 || C_API.CompareBytes(In_Data, Header, 0, 4) != 0)
            {
                Trace.WriteLine("Audio service stand-in: unknown data from component " + In_Sender);
                return new byte[0];
            }
            string str_Payload = Encoding.UTF8.GetString(In_Data, 6, In_Data.Length - 6);
            string str_Reply = "";
            lock (Lock)
            {
                switch ((In_Data[4] << 8) | In_Data[5])
                {
                    case 0x0101:
                        str_Reply = (Microphones.Count > 0) ? "true" : "false";
                        break;
                    case 0x0102:
                        str_Reply = string.Join(",", (str_Payload == "2") ? Microphones : Speakers);
                        break;
                    case 0x0103:
                        str_Reply = ((str_Payload == "2") ? MicrophoneIndex : SpeakerIndex).ToString();
                        break;
                    case 0x0104:
                        str_Reply = InternalMicrophones.Contains(str_Payload) ? "true" : "false";
                        break;
                    case 0x0202:
                        string[] tmp_Parts = str_Payload.Split(';');
                        if (tmp_Parts.Length >= 3)
                        {
                            WriteValue(@"Component\" + tmp_Parts[0], tmp_Parts[1], tmp_Parts[2], true);
                        }
                        break;
                    case 0x0203:
                        int.TryParse(str_Payload, out SpeakerIndex);
                        break;
                    case 0x0204:
                        int.TryParse(str_Payload, out MicrophoneIndex);
                        break;
                    case 0x0210:
                        // An empty payload only makes sure the value is there to be watched.
                        WriteValue(@"Component\Sound Tune", "Overwolf", str_Payload, str_Payload.Length > 0);
                        break;
                    default:
                        // Log, device change, UL/DL/whisper/normalize states, AI-engine text and
                        // tab click: nothing that a later answer reads.
                        break;
                }
            }
            Trace.WriteLine(string.Format("Audio service stand-in: {0:X2} {1:X2} \"{2}\" from component {3}, reply \"{4}\"", In_Data[4], In_Data[5], str_Payload, In_Sender, str_Reply));
            return Encoding.UTF8.GetBytes(str_Reply);
        }

        /// <summary>
        /// A command for another of the host's components; the host has none here.
        /// </summary>
        internal static byte[] Forward(int In_Sender, int In_Target, byte[] In_Data)
        {
            Trace.WriteLine("Audio service stand-in: component " + In_Sender + " to component " + In_Target + ": " + BitConverter.ToString(In_Data ?? new byte[0]));
            return new byte[0];
        }

        private static void WriteValue(string In_Path, string In_Name, string In_Value, bool In_Overwrite)
        {
            try
            {
                using (RegistryKey tmp_Key = Registry.LocalMachine.CreateSubKey(C_Registry.str_RootPath + In_Path))
                {
                    if (In_Overwrite || tmp_Key.GetValue(In_Name) == null)
                    {
                        tmp_Key.SetValue(In_Name, In_Value, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Audio service stand-in: can't write " + In_Path + "\\" + In_Name + ": " + ex.Message);
            }
        }
    }
}
