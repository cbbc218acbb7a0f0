/*
 * Manages WMI watchers on registry values under HKEY_LOCAL_MACHINE and decodes data carried by WMI
 * events. StartWatcher picks which of three watchers to create by searching the callback method's
 * text for a watcher field name, so a callback is bound only if its method name contains one of
 * those names; it first stops any earlier watcher of the same name. StopWatcher stops, disposes
 * and clears the matching fields, so the pair can be called repeatedly. The two parsing helpers
 * turn an event's payload into a device ID string or a PowerEvent.
 */
using System;
using System.Management;

namespace UC_Sound_Tune
{
    public static class C_Watcher
    {
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        private static ManagementEventWatcher SoundDeviceChangedEventWatcher;
        private static ManagementEventWatcher OverwolfChangedEventWatcher;
        private static ManagementEventWatcher RatingValueChangedEventWatcher;
        /// <summary>
        /// 設定WMI佣件監控。
        /// </summary>
        /// <param name="In_CallbackFun">指定要設定的監視項目名稱</param>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // MethodInfo.ToString gives the return type, name and parameter types, such as "Void
            // SoundDeviceChangedEventWatcher_EventArrived(System.Object, ...)"; only the name part
            // can match the substrings tested below.
            string tmp_MethodName = Convert.ToString(In_CallbackFun.Method);
            StopWatcher(tmp_MethodName);//先強制關閉可能已經啟用的監控
            //聲音輸出改變事件監控
            if (tmp_MethodName.IndexOf("SoundDeviceChangedEventWatcher") > -1)
            {
                // WQL string literals need each registry backslash doubled, which is why the C#
                // source writes four backslashes per separator.
                SoundDeviceChangedEventWatcher = new ManagementEventWatcher(new WqlEventQuery(
                    "SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Voice Control' AND ValueName='DefaultAudioDeviceId'"));
                // EventArrived is raised on a worker thread, not on the WPF dispatcher thread.
                SoundDeviceChangedEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                SoundDeviceChangedEventWatcher.Start();
            }
            if (tmp_MethodName.IndexOf("OverwolfChangedEventWatcher") > -1)
            {
                OverwolfChangedEventWatcher = new ManagementEventWatcher(new WqlEventQuery(
                    "SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Sound Tune' AND ValueName='Overwolf'"));
                OverwolfChangedEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                OverwolfChangedEventWatcher.Start();
            }
            if (tmp_MethodName.IndexOf("RatingValueChangedEventWatcher") > -1)
            {
                RatingValueChangedEventWatcher = new ManagementEventWatcher(new WqlEventQuery(
                    "SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Sound Tune' AND ValueName='RatingValue'"));
                RatingValueChangedEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RatingValueChangedEventWatcher.Start();
            }
        }
        /// <summary>
        /// 關閉WMI佣件監控。
        /// </summary>
        /// <param name="MethodName">指定要關閉的監視項目名稱</param>
        public static void StopWatcher(string MethodName)
        {
            // Each block runs only when the name matches and the watcher exists, so asking to stop
            // a watcher that was never started does nothing.
            if ((MethodName.IndexOf("SoundDeviceChangedEventWatcher") > -1) && (SoundDeviceChangedEventWatcher != null))
            {
                SoundDeviceChangedEventWatcher.Stop();
                SoundDeviceChangedEventWatcher.Dispose();
                SoundDeviceChangedEventWatcher = null;
            }
            if ((MethodName.IndexOf("OverwolfChangedEventWatcher") > -1) && (OverwolfChangedEventWatcher != null))
            {
                OverwolfChangedEventWatcher.Stop();
                OverwolfChangedEventWatcher.Dispose();
                OverwolfChangedEventWatcher = null;
            }
            if ((MethodName.IndexOf("RatingValueChangedEventWatcher") > -1) && (RatingValueChangedEventWatcher != null))
            {
                RatingValueChangedEventWatcher.Stop();
                RatingValueChangedEventWatcher.Dispose();
                RatingValueChangedEventWatcher = null;
            }
        }
        /// <summary>
        /// WMI監控事件。
        /// </summary>
        public static string GetUSBPNPDeviceID(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            using (ManagementBaseObject mbo = In_EventArrivedEventArgs.NewEvent["TargetInstance"] as ManagementBaseObject)
            {
                if (mbo["Dependent"] != null)
                {
                    string WmiDeviceID = mbo["Dependent"].ToString();
                    // For a Dependent value ending in DeviceID="USB\\VID_1234&PID_5678\\7&1A", the
                    // removal leaves VID_1234&PID_5678\\7&1A", Trim drops the quote, the '&'
                    // search from index 9 skips the one at index 8 and cuts at the next, giving
                    // VID_1234&PID_5678\\7, and the backslash cut then gives VID_1234&PID_5678.
                    int i = WmiDeviceID.IndexOf("\\\\VID");
                    if (i > -1)
                    {
                        WmiDeviceID = WmiDeviceID.Remove(0, i + 2);
                        WmiDeviceID = WmiDeviceID.Trim('\"');
                        i = WmiDeviceID.IndexOf("&", 9);
                        if (i > -1)
                        {
                            WmiDeviceID = WmiDeviceID.Remove(i);
                        }

                        i = WmiDeviceID.IndexOf("\\", 9);
                        if (i > -1)
                        {
                            WmiDeviceID = WmiDeviceID.Remove(i);
                        }
                    }
                    // Without "\\VID" the whole Dependent text is returned unchanged; an empty or
                    // whitespace result, or a missing Dependent, yields an empty string.
                    if (string.IsNullOrWhiteSpace(WmiDeviceID) == false)
                    {
                        return WmiDeviceID;
                    }
                }
            }
            return "";
        }


        public static PowerEvent GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            PowerEvent tmp_Event = PowerEvent.Unknow;
            using (ManagementBaseObject xNewEvent = In_EventArrivedEventArgs.NewEvent)
            {
                // Convert.ToString of a missing value gives an empty string, which fails to parse
                // and leaves the default Unknow; a numeric text such as "4" parses to
                // (PowerEvent)4 even though no member has that value.
                Enum.TryParse(Convert.ToString(xNewEvent["EventType"]), true, out tmp_Event);
            }
            return tmp_Event;
        }
    }

    /// <summary>
    /// Power event read from a WMI event's EventType.
    /// </summary>
    public enum PowerEvent
    {
        Unknow
    }
}
