/*
 * Hosts a noise-cancellation panel inside a WPF application through the IPlugin_UI contract. The
 * static DataCenter holds everything shared between calls: the component ID, platform info, host
 * callback, panel instance and command headers. PluginClass implements the host entry points.
 * MainEntry reads the ID, the LCID and the callback, so ComponentID, Transfer_StructData and
 * Transfer_ToUI must be called before it. When the component is installed and the backing service
 * reports support, MainEntry picks an instruction link from the package definition, starts the
 * panel, writes localized strings to the registry and notifies the AI engine; otherwise it only
 * loads a language dictionary.
 */
using System;
using CS_CommonAPI;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;

namespace UC_Sound_Tune
{
    /// <summary>
    /// Process-wide static state that every PluginClass method reads or writes; being static, all
    /// PluginClass instances share one panel, one platform info and one callback.
    /// </summary>
    internal static class DataCenter
    {
        #region //公用資料區
        /// <summary>
        /// Set only through ComponentID(int) and used as the sender ID on both C_Client.SendData
        /// calls, so it must be set before MainEntry runs.
        /// </summary>
        internal static int ComponentID;
        internal static string ComponentName = "Sound Tune";
        internal static string[] FeatureName = new string[] { "Sound Tune" };
        /// <summary>
        /// The initial value is overwritten by every DisplayName() call, which rebuilds the array
        /// from the current LCID.
        /// </summary>
        internal static string[] DisplayName = new string[] { "Noise Cancellation" };
        /// <summary>
        /// Stored by Transfer_StructData; Transfer_Command later overwrites its DisplayLCID, so
        /// later DisplayName and MainEntry calls see the new language.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        /// <summary>
        /// Filled by MainEntry from the reply to CMD_Utility_QueryPackage; stays null until a reply
        /// longer than one byte arrives, and its DefinePackage entries are used only to choose
        /// ST_URL.
        /// </summary>
        internal static PackageDataV1 PackageData;
        /// <summary>
        /// Registered through Transfer_ToUI(CommandHandler); MainEntry invokes it without a null
        /// check, so registration must come first.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        //CMD USER 255
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };/*切換暗色主題*/
        internal static byte[] CMD_Change_UIStyle_Light = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };/*切換亮色主題*/
        /// <summary>
        /// Transfer_Command treats any input whose first 8 bytes match this header as a language
        /// change and reads the new LCID from the bytes that follow.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };/*切換語言*/
        internal static byte[] CMD_SendUWP_Version = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };/*發送UWP版本*/
        /// <summary>
        /// Sent to the "Utility" target through the host callback in MainEntry; a reply of more
        /// than one byte is parsed as PackageDataV1 JSON.
        /// </summary>
        internal static byte[] CMD_Utility_QueryPackage = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x08 };/*詢問專業包定義*/
        /// <summary>
        /// When the first 8 input bytes match this header, Transfer_Command writes a fixed string
        /// to a registry value under the component's key.
        /// </summary>
        internal static byte[] CMD_NB_OneButton_Reset = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x08 };/*通知UI介面進行一鍵初始化*/
        
        //CMD SYSTEM 1
        internal static byte[] CMD_UpdateLanguage = new byte[4] { 0x01, 0x00, 0x01, 0x03 };
        #endregion

        /// <summary>
        /// The single panel instance: MainEntry creates it lazily, MapToContent adds it to the host
        /// grid and Release drops it.
        /// </summary>
        internal static UC_Power_Audio _Power_Audio = null;
        /// <summary>
        /// The default instruction link. MainEntry replaces it with the package's InstructionURL
        /// when one is defined, and resets it to this same value when the package reply holds no
        /// usable entry.
        /// </summary>
        internal static string ST_URL = "https://youtu.be/i7u8f8pMk24";
        internal static string ST_URL_CN = "https://www.bilibili.com/video/BV1464y1e7s7#reply5211099123";
        /// <summary>
        /// Version of the process's entry executable, computed once when DataCenter is first
        /// touched, so it reports the host's version rather than this library's.
        /// </summary>
        internal static string UIVer = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
    }
    /// <summary>
    /// Holds no instance state of its own; every method works through DataCenter and the
    /// application's merged resource dictionaries.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        #region //实现基础元件插件IPlugin接口
        /// <summary>
        /// 注册后的异常代码，申明元件之唯一识别ID
        /// 元件ID不可重复，初始值必须大于等于 1
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        /// <summary>
        /// Rebuilds DataCenter.DisplayName from the current DisplayLCID and returns it, so the
        /// result changes after Transfer_StructData or a language command.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 2052:
                    {
                        DataCenter.DisplayName = new string[] { "AI智能降噪专业版" };
                        break;
                    }
                case 1028:
                    {
                        DataCenter.DisplayName = new string[] { "AI智慧降噪專業版" };
                        break;
                    }
                case 1031:
                    {
                        DataCenter.DisplayName = new string[] { "AI Noise Cancellation Pro" };
                        break;
                    }
                case 1055:
                    {
                        DataCenter.DisplayName = new string[] { "AI Gürültü Engelleme Pro" };
                        break;
                    }
                case 1040:
                    {
                        DataCenter.DisplayName = new string[] { "Cancellazione del Rumore AI PRO" };
                        break;
                    }
                case 1045:
                    {
                        DataCenter.DisplayName = new string[] { "Funkcja AI Noise Cancellation Pro" };
                        break;
                    }
                case 1042:
                    {
                        DataCenter.DisplayName = new string[] { "AI 노이즈 캔슬레이션 프로" };
                        break;
                    }
                case 2070:
                    {
                        DataCenter.DisplayName = new string[] { "Cancelamento de ruído AI Pro" };
                        break;
                    }
                case 3082:
                    {
                        DataCenter.DisplayName = new string[] { "Cancelación de ruido AI Pro" };
                        break;
                    }
                // Any LCID not listed above gets the English name, which is the same text that one
                // of the listed cases also returns.
                default:
                    {
                        DataCenter.DisplayName = new string[] { "AI Noise Cancellation Pro" };
                        break;
                    }
            }
            // MainEntry and Transfer_Command both index [0] on the result, relying on every branch
            // building a one-element array.
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Returns the panel's own MainEntry result only when the component is installed and the
        /// service reports support; every other path returns 0.
        /// </summary>
        public int MainEntry()
        {
            int FinalState = 0;
            // An empty or null Version value under the component's registry key counts as not
            // installed and sends control to the language-only branch below.
            if (!string.IsNullOrEmpty(C_Registry.GetKeyValue(@"Component\Sound Tune", "Version")))
            {
                // Reuses the panel across repeated MainEntry calls; only Release clears the
                // reference, so only then is a fresh panel built.
                if (DataCenter._Power_Audio == null)
                {
                    DataCenter._Power_Audio = new UC_Power_Audio();
                }
                // Asks the backing service through C_Client whether the feature is supported; the
                // reply is read as UTF-8 text.
                byte[] SendBack = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_UI_Get_IsSupport);
                // Only the exact text true, in any letter case, counts as supported. For example,
                // TRUE passes, but true followed by a newline does not, and then nothing else in
                // this branch runs.
                if (System.Text.Encoding.UTF8.GetString(SendBack).ToLowerInvariant() == "true")
                {
                    // Precondition: Transfer_ToUI must already hold a handler, because it is
                    // invoked directly here.
                    byte[] FeedBack = DataCenter.Transfer_ToUI("Utility", DataCenter.CMD_Utility_QueryPackage);

                    // An empty or one-byte reply skips parsing and leaves ST_URL and PackageData
                    // as they were.
                    if (FeedBack.Length > 1)
                    {
                        // The null check below covers a reply that deserializes to no object.
                        DataCenter.PackageData = EX_JSON.JSONDeSerializer<PackageDataV1>(System.Text.Encoding.UTF8.GetString(FeedBack));
                        if (DataCenter.PackageData != null && DataCenter.PackageData.DefinePackage.Count > 0)
                        {
                            // String.Equals compares ordinally, so the Component value must match
                            // the name exactly, including case; FindIndex returns -1 when no entry
                            // matches.
                            int PackageIndex = DataCenter.PackageData.DefinePackage.FindIndex(x => x.Component.Equals("Sound Tune"));
                            // A missing entry and a blank InstructionURL both fall to the else
                            // branch, which restores the default link.
                            if (PackageIndex > -1 && !string.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[PackageIndex].InstructionURL))
                            {
                                DataCenter.ST_URL = DataCenter.PackageData.DefinePackage[PackageIndex].InstructionURL;
                            }
                            else//若沒有抓到設定檔則沿用原始定義
                            {
                                DataCenter.ST_URL = "https://youtu.be/i7u8f8pMk24";
                            }
                        }
                        else//若沒有抓到設定檔則沿用原始定義
                        {
                            DataCenter.ST_URL = "https://youtu.be/i7u8f8pMk24";
                        }
                    }
                    // Runs the panel's own start-up and keeps its return value as this method's
                    // result.
                    FinalState = DataCenter._Power_Audio.MainEntry();

                    // TryFindResource returns null when the key is absent, and the as cast gives
                    // null for a non-string value, so TempString may be null.
                    string TempString = DataCenter._Power_Audio.TryFindResource("PASTStringOSD_On") as string;
                    // Only the Meeting slot carries text. A resource value of On gives
                    // Gaming:;Work:;Meeting:On;Entertainment:;Default:;, and a null TempString
                    // concatenates as empty, giving Meeting:;.
                    MainData.Set_AI_Engine("Gaming:;Work:;Meeting:" + TempString + ";Entertainment:;Default:;", RegistryValueKind.String);
                    // Stores the name that DisplayName() picks for the current LCID under the
                    // component's registry key.
                    MainData.SetRegKey(@"Sound Tune", "DisplayString", DisplayName()[0], RegistryValueKind.String);
                    // Reads the AI engine's component ID from the registry so the next line can
                    // address CMD_UpdateLanguage to it, after the registry writes above.
                    int EngineID = C_Registry.GetKeyIntValue(@"Component\AI Engine", "ID");
                    C_Client.SendData(DataCenter.ComponentID, EngineID, DataCenter.CMD_UpdateLanguage);
                }
            }
            else
            {
                // Not installed: only the language strings are loaded here, so Transfer_MultiLang
                // can still look up localized text.
                ResourceDictionary temp = new ResourceDictionary();
                List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
                // Matches are collected first and removed afterwards, because removing from
                // MergedDictionaries while enumerating it would invalidate the enumerator.
                foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
                {
                    // Matches every dictionary whose pack URI points into this assembly, both
                    // theme and language files, so none from earlier calls stays merged.
                    if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/UC_Sound Tune;Component/"))
                    {
                        dictionaryList.Add(dictionary);
                    }
                }
                for (int i = 0; i < dictionaryList.Count; i++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(dictionaryList[i]);
                }
                try
                {
                    temp.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Langs/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                }
                catch (Exception) {
                    temp.Source = new System.Uri("pack://application:,,,/UC_Sound Tune;Component/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                }
                // Added after the removals, so exactly one language dictionary from this assembly
                // is merged on this path.
                Application.Current.Resources.MergedDictionaries.Add(temp);
            }
            
            return FinalState;
        }
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The panel exists only after MainEntry found the component installed.
            if (DataCenter._Power_Audio != null)
            {
                // WPF allows an element only one logical parent, so adding the same panel to a
                // second grid while it is still a child of another one throws.
                Grid_Content.Children.Add(DataCenter._Power_Audio);
            }
        }
        /// <summary>
        /// Registry cleanup runs on a new thread only when the component is installed; dictionary
        /// removal and dropping the panel happen on the calling thread in every case.
        /// </summary>
        public void Release()
        {
            if (!string.IsNullOrEmpty(C_Registry.GetKeyValue(@"Component\Sound Tune", "Version"))){
                // The thread is not joined, so Release returns without waiting for ReleaseAction
                // to finish.
                System.Threading.Thread _System_Release_Thread = new System.Threading.Thread(ReleaseAction);
                _System_Release_Thread.Start();
            }
            // Same sweep as MainEntry's not-installed branch. With no theme dictionary from this
            // assembly left merged, a later Transfer_StructData finds nothing to replace and takes
            // its catch path.
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/UC_Sound Tune;Component/"))
                {
                    dictionaryList.Add(dictionary);
                }
            }
            for (int i = 0; i < dictionaryList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(dictionaryList[i]);
            }
            // Dropping the panel reference makes the next MainEntry build a new UC_Power_Audio;
            // MapToContent before then adds nothing.
            DataCenter._Power_Audio = null;
        }
        #endregion
        #region //實現進階元件接口(IPlugin_UI)
        /// <summary>
        /// 傳遞系統資訊
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // The platform info is stored first so that DisplayName and MainEntry see the LCID;
            // the theme dictionary that matches UI_Platform is swapped in afterwards.
            DataCenter.PlatformInfo = PlatformInfo;
            ResourceDictionary RD = new ResourceDictionary();
            try
            {
                // Each branch replaces the first merged dictionary from this assembly's Resources
                // folder at the same index, keeping its lookup precedence. Several values share
                // one file: 2, 5, 13, 22 and also 9 all load CreateCenter.xaml. A UI_Platform
                // value that no branch lists leaves the current theme untouched.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 14)
                {
                    //Gaming
                    int Index = -1;
                    // First throws InvalidOperationException when no such dictionary is merged,
                    // which jumps to the catch below before the Index check is reached.
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22 || DataCenter.PlatformInfo.UI_Platform == 13)
                {
                    //Create
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 15)//MLG1.0-Light
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 16)//MLG1.0-Dark
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)//EVA-Dark
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)//EVA-Light
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)//HighContrast
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)//AMG
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/AMG.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)//Create
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)//MHW
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)//STALKER
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/STALKER.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)//Toy Story
                {
                    int Index = -1;
                    Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Sound Tune;Component/Resources/")));
                    if (Index != -1)
                    {
                        RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[Index] = RD;
                    }
                }
            }
            catch (Exception)
            {
                // Reached when no theme dictionary from this assembly is merged, for example after
                // Release. The same UI_Platform mapping picks the file, but it is appended rather
                // than put in place of an existing one.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 14)
                {
                    //Gaming
                    RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22 || DataCenter.PlatformInfo.UI_Platform == 13)
                {
                    //Create
                    RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 15)//MLG1.0-Light
                {
                    RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 16)//MLG1.0-Dark
                {
                    RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)//EVA-Dark
                {
                    RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)//EVA-Light
                {
                    RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)//HighContrast
                {
                    RD.Source = new System.Uri(string.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)//AMG
                {
                    RD.Source = new System.Uri("pack://application:,,,/UC_Sound Tune;Component/Resources/AMG.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)//Create
                {
                    RD.Source = new System.Uri("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)//MHW
                {
                    RD.Source = new System.Uri("pack://application:,,,/UC_Sound Tune;Component/Resources/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)//STALKER
                {
                    RD.Source = new System.Uri("pack://application:,,,/UC_Sound Tune;Component/Resources/STALKER.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)//Toy Story
                {
                    RD.Source = new System.Uri("pack://application:,,,/UC_Sound Tune;Component/Resources/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                }
                // Appending puts the theme last, and in WPF the last merged dictionary wins for
                // duplicate keys, so its values override earlier ones.
                Application.Current.Resources.MergedDictionaries.Add(RD);
            }
        }
        /// <summary>
        /// 接受來自GUI的異常代碼
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Null input is ignored; every path returns an empty array, so the host never gets a
            // payload back.
            if (SourceData != null)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // Takes everything after the 8-byte header. ToUInt32 reads the first four of
                    // those bytes in the machine's byte order: trailing bytes 04 08 00 00 on a
                    // little-endian machine give 0x0804 = 2052.
                    byte[] _LocalID = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, _LocalID, 0, _LocalID.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(_LocalID, 0);
                    // Called only to refresh DataCenter.DisplayName; the returned array is not
                    // needed here.
                    DisplayName();
                    try
                    {
                        // Replaces the merged language dictionary at its existing index. If none
                        // is merged, First throws; a missing Langs file for the new LCID also
                        // throws. The empty catch swallows both and leaves the current strings in
                        // place.
                        int Index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Sound Tune;Component/Langs/")));
                        if (Index != -1)
                        {
                            ResourceDictionary temp = new ResourceDictionary();
                            temp.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Sound Tune;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute);

                            Application.Current.Resources.MergedDictionaries[Index] = temp;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Repeats MainEntry's registry and engine updates with the new language's
                        // strings. If the panel was never created or Release cleared it,
                        // dereferencing it throws and the catch skips the remaining steps.
                        string TempString = DataCenter._Power_Audio.TryFindResource("PASTStringOSD_On") as string;
                        MainData.Set_AI_Engine("Gaming:;Work:;Meeting:" + TempString + ";Entertainment:;Default:;", RegistryValueKind.String);
                        MainData.SetRegKey(@"Sound Tune", "DisplayString", DisplayName()[0], RegistryValueKind.String);
                        int EngineID = C_Registry.GetKeyIntValue(@"Component\AI Engine", "ID");
                        C_Client.SendData(DataCenter.ComponentID, EngineID, DataCenter.CMD_UpdateLanguage);
                    }
                    catch
                    {
                        
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_NB_OneButton_Reset, 0, 8) == 0)
                {
                    try
                    {
                        // Writes the fixed string 71 to a registry value under the component's
                        // key; failures are swallowed and the command still returns an empty
                        // array.
                        MainData.SetRegKey(@"Sound Tune", "Overwolf", "71", RegistryValueKind.String);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            return new byte[0];
        }
        /// <summary>
        /// 註冊回傳方法
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the handler that MainEntry uses to query package definitions; a later call
            // replaces the earlier handler.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        public string Transfer_MultiLang(string ResourceName)
        {
            string LocalString = "";
            try
            {
                // Looks the key up in the first merged dictionary from this assembly's Langs
                // folder. A missing dictionary, a missing key or a null value each throw inside
                // the try and leave LocalString empty.
                LocalString = Application.Current.Resources.MergedDictionaries
                .Where(x => x.Source != null && x.Source.OriginalString.Contains(@"pack://application:,,,/UC_Sound Tune;Component/Langs/"))
                .FirstOrDefault()[ResourceName]
                .ToString();
            }
            catch
            {

            }
            // Falls back by key name, testing _Title first. For example, Foo_Desc_Title yields the
            // product name, Foo_Desc yields the description, and any other key also gets the
            // product name.
            if (string.IsNullOrEmpty(LocalString))
            {
                if (ResourceName.IndexOf("_Title") > -1)
                {
                    LocalString = "AI Noise Cancellation Pro";
                }
                else if (ResourceName.IndexOf("_Desc") > -1)
                {
                    LocalString = "AI-powered noise cancellation solution for a better voice call experience.";
                }
                else
                {
                    LocalString = "AI Noise Cancellation Pro";
                }
            }
            return LocalString;
        }
        #endregion

        #region //Private Functions
        /// <summary>
        /// Runs on the thread that Release starts. Both setters share one try, so if the first
        /// throws, the second is skipped.
        /// </summary>
        private void ReleaseAction()
        {
            try
            {
                MainData.SetULState(false);
                MainData.SetDLState(false);
            }
            catch
            {

            }
        }
        #endregion
    }

}
