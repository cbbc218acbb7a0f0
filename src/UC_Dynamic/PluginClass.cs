/*
 * Implements the host's plugin interface for a noise-cancellation panel, keeping all of its state
 * in the static DataCenter so the host can call each entry point separately. The host first
 * supplies the component ID, platform info and a feedback handler. MainEntry then checks the
 * registry and asks C_Client whether the feature is supported, resolves an instruction URL through
 * the handler, and builds the UC_Power_Audio control that MapToContent places in the host grid.
 * Theme and language are applied by swapping entries in the application's merged resource
 * dictionaries. Release stops capture and playback on a worker thread and removes this component's
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

using CS_CommonAPI;
using CS_CommonAPI.Enum;
using UC_Sound_Tune;

namespace UC_Dynamic
{
    /// <summary>
    /// 定义Plugin类入口，实现接口类
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        #region "Interface Implementation"

        /// <summary>
        /// 获取Component ID号
        /// </summary>
        /// <param name="ID">Component ID</param>
        public void ComponentID(int ID)
        {
            // MainEntry sends the stored ID with its C_Client request, so the host must set the ID
            // before it calls MainEntry.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// 获取Component Name
        /// </summary>
        /// <returns>UI half component name</returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// 获取Component 下细分Feature的名称
        /// </summary>
        /// <returns>Feature Name array</returns>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// 根据Windows的语言显示对应语种的DisplayName
        /// </summary>
        /// <returns>Display name array</returns>
        public string[] DisplayName()
        {   
            // Reads the PlatformInfo stored by Transfer_StructData, so that call must come first.
            // The result is also cached in DataCenter.DisplayName, which Transfer_Command
            // refreshes by calling this method. Any LCID not listed here gets the English default.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 2052:         // 简体中文
                    DataCenter.DisplayName = new String[] { "智能降噪" };
                    break;

                case 1028:         // 繁体中文
                    DataCenter.DisplayName = new String[] { "智慧降噪" };
                    break;

                case 1031:         // 德语
                    DataCenter.DisplayName = new String[] { "Geräuschunterdrückung" };
                    break;

                case 1055:          // 土耳其语
                    DataCenter.DisplayName = new String[] { "Gürültü Engelleme" };
                    break;

                case 1040:          // 意大利语
                    DataCenter.DisplayName = new String[] { "Cancellazione rumore" };
                    break;

                case 1045:          // 波兰语
                    DataCenter.DisplayName = new String[] { "Redukcja hałasu" };
                    break;

                case 1042:         // 韩语
                    DataCenter.DisplayName = new String[] { "알림 취소" };
                    break;

                default:            // 英语
                    DataCenter.DisplayName = new String[] { "Noise Cancellation" };
                    break;
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Main Entry 函数必须要操作的内容,Plugin 加载时执行的函数，对数据进行初始化，为UI类做好准备。
        /// </summary>
        /// <returns>执行状态， 0 = 成功，非零失败。</returns>
        public int MainEntry()
        {
            // Status stays 0 (success) when the registry Version value is missing or support is
            // not reported, so an absent component does not fail loading; only the control's own
            // MainEntry can return nonzero.
            int Status = 0;

            // 优先判断音频是否正常
            if (!string.IsNullOrEmpty(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Version")))
            {
                // The control is created only once; later calls reuse it, including one already
                // created by Transfer_MultiLang.
                if (DataCenter._Power_Audio == null) DataCenter._Power_Audio = new UC_Power_Audio();

                byte[] Reply = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_UI_Get_IsSupport);
                // The reply is lower-cased before comparing, so "True" or "TRUE" also count as
                // supported.
                if (Encoding.UTF8.GetString(Reply).ToLowerInvariant() == "true")
                {
                    #region "获取跳转URL"

                    // Calls the handler stored by Transfer_ToUI, so the host must pass that
                    // handler before MainEntry runs.
                    Reply = DataCenter.Transfer_ToUI("Utility", DataCenter.CMD_Utility_QueryPackage);
                    // A reply of zero or one byte counts as no package data, and ST_URL is left as
                    // it was rather than set to the default.
                    if (Reply.Length > 1)
                    {
                        DataCenter.PackageData = CS_CommonAPI.EX_JSON.JSONDeSerializer<PackageDataV1>(Encoding.UTF8.GetString(Reply));

                        if (DataCenter.PackageData != null && DataCenter.PackageData.DefinePackage.Count > 0)
                        {
                            // The component name must match exactly and case-sensitively; if
                            // several entries match, the first one wins.
                            int idxV1 = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("Sound Tune"));

                            // An entry whose instruction URL is blank falls back to the same
                            // default as a missing entry.
                            if (idxV1 > -1 && !string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[idxV1].InstructionURL))
                                DataCenter.ST_URL = DataCenter.PackageData.DefinePackage[idxV1].InstructionURL;
                            else
                                DataCenter.ST_URL = "https://youtu.be/i7u8f8pMk24";
                        }
                        else
                        {
                            DataCenter.ST_URL = "https://youtu.be/i7u8f8pMk24";
                        }
                    }
                    #endregion

                    // 真正的查询结果
                    Status = DataCenter._Power_Audio.MainEntry();
                }                
            }
            return Status;
        }

        /// <summary>
        /// 呈现函数必须要操作的内容,UI显示容器加载UI类中的Content类通过该函数添加到UI的Module中。
        /// </summary>
        /// <param name="DisplayName">UI中的模块资源名称。</param>
        /// <param name="Grid_Content">UI半的承载容器。</param>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // UI界面加入自定义的控件。
            // MainEntry creates it only when the component is installed.
            if (DataCenter._Power_Audio != null)
            {
                // A WPF element can have only one parent panel, so adding the control here while
                // it is still attached to another grid throws.
                Grid_Content.Children.Add(DataCenter._Power_Audio);
            }
        }

        /// <summary>
        /// UI释放函数,清除并注销加载插件时产生的UI资源。
        /// </summary>
        public void Release()
        {
            // 退出前需要将通路停止。
            if (!string.IsNullOrEmpty(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Version")))
            {
                // Capture and playback are stopped on a separate thread so Release returns without
                // waiting; the dictionary removal below may finish first.
                Thread ReleaseAP = new Thread(ReleaseAction);
                ReleaseAP.Start();
            }
            
            // 通知系统Resource Dictionary Release 
            List<ResourceDictionary> AppliedRDs = new List<ResourceDictionary>();
            // Matching dictionaries are collected first and removed afterwards, because removing
            // from MergedDictionaries while enumerating it would throw. The substring covers both
            // the theme (Resources/) and the language (Langs/) dictionaries.
            foreach (var RD in Application.Current.Resources.MergedDictionaries)
            {
                if (RD.Source != null && RD.Source.ToString().Contains("pack://application:,,,/UC_Sound Tune;Component/"))
                {
                    AppliedRDs.Add(RD);               
                }
            }

            for (int i = 0; i < AppliedRDs.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(AppliedRDs[i]);
            }
        }

        /// <summary>
        /// 主框架传递UI显示内容的信息。
        /// </summary>
        /// <param name="PlatformInfo">UI 显示需要的资源数据，如语言ID、UI平台、芯片制造商 </param>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            ResourceDictionary UCRD = new ResourceDictionary();
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == (UInt32)EN_Platform.GAMING)
                {
                    int UCRD_Index = -1;
                    // First throws when no merged dictionary has a source under Resources/, which
                    // sends control to the catch block. Otherwise the found entry is replaced at
                    // the same index, which keeps its place in the merge order so dictionaries
                    // merged after it still take precedence.
                    UCRD_Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (UCRD_Index != -1)
                    {
                        // string.Format with no arguments returns its text unchanged, so this is
                        // just the Gaming theme URI.
                        UCRD.Source = new Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[UCRD_Index] = UCRD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (UInt32)EN_Platform.CREATIONCENTER)
                {
                    int UCRD_Index = -1;
                    UCRD_Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (UCRD_Index != -1)
                    {
                        UCRD.Source = new Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[UCRD_Index] = UCRD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (UInt32)EN_Platform.LifeStyle_Dark)
                {
                    int UCRD_Index = -1;
                    UCRD_Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (UCRD_Index != -1)
                    {
                        UCRD.Source = new Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[UCRD_Index] = UCRD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (UInt32)EN_Platform.LifeStyle_Light)
                {
                    int UCRD_Index = -1;
                    UCRD_Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (UCRD_Index != -1)
                    {
                        UCRD.Source = new Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[UCRD_Index] = UCRD;
                    }
                }
            }
            catch (Exception)
            {
                // 采用默认的
                if (DataCenter.PlatformInfo.UI_Platform == (UInt32)EN_Platform.GAMING)
                {
                    UCRD.Source = new Uri("pack://application:,,,/UC_Sound Tune;Component/Resources/Gaming.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (UInt32)EN_Platform.CREATIONCENTER)
                {
                    UCRD.Source = new Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (UInt32)EN_Platform.LifeStyle_Dark)
                {
                    UCRD.Source = new Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (UInt32)EN_Platform.LifeStyle_Light)
                {
                    UCRD.Source = new Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                // This branch runs when no theme dictionary was merged yet. Appending puts the new
                // theme last in the merge order, so its keys override same-named keys from earlier
                // dictionaries.
                Application.Current.Resources.MergedDictionaries.Add(UCRD);
            }
        }

        /// <summary>
        /// UI 控件与主框架或者外部应用的通信控制接口 
        /// </summary>
        /// <param name="SourceData">主框架或者外部应用下达的命令数据</param>
        /// <returns>通信执行结果</returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // A null command is ignored, and every path returns null.
            if (SourceData != null)
            { 
                // 语言修改
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The bytes after the 8-byte command header hold the new LCID. BitConverter
                    // reads the first four bytes in machine byte order, so on a little-endian
                    // machine 04 08 00 00 gives 0x0804 = 2052. At least four bytes must follow the
                    // header, or the conversion throws.
                    byte[] TempArray = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, TempArray, 0, TempArray.Length);                    
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(TempArray, 0);
                    // Called only to refresh DataCenter.DisplayName in the new language; the
                    // returned array is discarded.
                    DisplayName();

                    try
                    {
                        int RD_Index = -1;
                        // As in Transfer_StructData, First throws when no language dictionary is
                        // merged, and the empty catch then leaves the language unchanged. The new
                        // file is named by the decimal LCID, for example Langs/2052.xaml.
                        RD_Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Sound Tune;Component/Langs/")));
                        if (RD_Index != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();                       
                            RD.Source = new Uri(string.Format(@"pack://application:,,,/UC_Sound Tune;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);           
                            Application.Current.Resources.MergedDictionaries[RD_Index] = RD;
                        }
                    }
                    catch
                    {;}
                }
            }

            return null;
        }

        /// <summary>
        /// 给UI模块传输来自其他iASL模块的FeedBackHandler。
        /// </summary>
        /// <param name="FeedBackHandler">来自其他iASL模块的FeedBackHandler。</param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // MainEntry later invokes this delegate to query the Utility module for package data.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// 传输多国语言
        /// </summary>
        /// <param name="ResourceName">DictKey</param>
        /// <returns>GB2312 Language string</returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            // Lang starts empty so that any failed lookup below falls through to the English
            // fallbacks.
            String Lang = "";

            // 确保控件已创建
            if (DataCenter._Power_Audio == null) DataCenter._Power_Audio = new UC_Power_Audio();

            try
            {
                // FirstOrDefault yields null when no language dictionary is merged, and a missing
                // key yields a null entry. Either case throws inside the try, leaves Lang empty,
                // and lets the fallbacks below apply.
                Lang = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null && x.Source.OriginalString.Contains(@"pack://application:,,,/UC_Sound Tune;Component/Langs/")).FirstOrDefault()[ResourceName].ToString();
            }
            catch
            {;}

            if (string.IsNullOrEmpty(Lang))
            {
                // Fallback is chosen by substring: a key such as "Main_Desc" gets the English
                // description, and any key containing "_Title", or neither substring, gets the
                // component title.
                if (ResourceName.IndexOf("_Title") > -1)
                {
                    Lang = "Sound Tune";
                }
                else if (ResourceName.IndexOf("_Desc") > -1)
                {
                    Lang = "AI-powered noise cancellation solution for a better voice call experience.";
                }
                else
                {
                    Lang = "Sound Tune";
                }
            }

            return Lang;
        }

        #endregion

        #region "Local Functions"

        /// <summary>
        /// 释放插件，目前使用默认的采集数据
        /// </summary>
        private void ReleaseAction()
        {
            // Capture (UL) and playback (DL) are both set back to false. Exceptions are swallowed
            // because an unhandled exception on this worker thread would terminate the process.
            try
            {
                // 通知Capture 状态已经更改为 DEF
                MainData.SetULState(false);

                // 通知Playback，状态已经更改为 DEF
                MainData.SetDLState(false);
            }
            catch
            { ;}
        }

        #endregion

    }
}
