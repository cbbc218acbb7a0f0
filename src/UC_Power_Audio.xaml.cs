/*
 * Hosts the sound tuning page: the constructor merges language and theme resource dictionaries
 * before the XAML loads, and MainEntry registers this control in MainData and starts a thread that
 * queues the page build onto the dispatcher. The queued work creates MainWindow, starts registry
 * watchers whose callbacks are that window's handlers, sends one command when a registry subkey is
 * missing, and shows the window inside Cv_MainPage. The created window and this control are shared
 * with other code through MainData.main_window and MainData.main_entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_Sound_Tune
{
    public partial class UC_Power_Audio : UserControl
    {
        /// <summary>
        /// Reset to 9999 on each MainEntry call and overwritten with the window's FeatureState once
        /// the queued page build runs.
        /// </summary>
        private int InitFeatures = 9999;
        public UC_Power_Audio()
        {
            // Merging the dictionaries first lets resource lookups made while InitializeComponent
            // loads the XAML find the language and theme keys.
            SetLanguageDictionary();
            InitializeComponent();
        }
        public int MainEntry()
        {
            InitFeatures = 9999;
            MainData.main_entry = this;
            Thread LoadingThread = new Thread(ProcessLoading);
            LoadingThread.Start();
            // The value is read right after the thread starts; FeatureState is copied in only when
            // the dispatcher later runs the queued build, so the caller gets 9999 unless that
            // build has already finished.
            return InitFeatures;
        }
        void ProcessLoading()
        {
            // The thread only queues the work; MainWindow and the Cv_MainPage changes are made on
            // the dispatcher thread, which WPF requires for objects it owns.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                MainData.main_window = new MainWindow();
                try
                {
                    // A watcher is started only when the matching component key exists.
                    if (CS_CommonAPI.C_Registry.IsKeyExist("Component\\Voice Control"))
                        C_Watcher.StartWatcher(MainData.main_window.SoundDeviceChangedEventWatcher_EventArrived);

                    if (CS_CommonAPI.C_Registry.IsKeyExist("Component\\Sound Tune"))
                    {
                        // When that subkey is missing, the set command is sent once before its
                        // watcher is started.
                        if (!CS_CommonAPI.C_Registry.IsKeyExist("Component\\Sound Tune\\Overwolf"))
                        {
                            byte[] dCMD_Pro_Set_Overwolf = UTF8Encoding.UTF8.GetBytes("");
                            byte[] data = new byte[MainData.CMD_UI_Set_Overwolf.Length + dCMD_Pro_Set_Overwolf.Length];
                            Buffer.BlockCopy(MainData.CMD_UI_Set_Overwolf, 0, data, 0, MainData.CMD_UI_Set_Overwolf.Length);
                            Buffer.BlockCopy(dCMD_Pro_Set_Overwolf, 0, data, MainData.CMD_UI_Set_Overwolf.Length, dCMD_Pro_Set_Overwolf.Length);
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, data);
                        }

                        C_Watcher.StartWatcher(MainData.main_window.OverwolfChangedEventWatcher_EventArrived);
                    }
                }
                catch { }
                // Reached even when the setup above threw, because that exception is caught and
                // dropped; clearing first leaves only the new window when MainEntry is called
                // again.
                Cv_MainPage.Children.Clear();
                Cv_MainPage.Children.Add(MainData.main_window);
                InitFeatures = MainData.main_window.FeatureState;
            }));
        }
        void SetLanguageDictionary()
        {
            // Matches are collected first and removed after the loop, because removing from
            // MergedDictionaries while enumerating it throws.
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();

            try
            {
                foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)//這邊放一個Source的字典，共用語系資料，用<ResourceDictionary Source=
                {
                    // The test covers every dictionary loaded from this component's pack URI,
                    // language and theme alike, so a repeated construction replaces them instead
                    // of stacking copies.
                    if ((dictionary.Source != null) && (dictionary.Source.ToString().Contains("pack://application:,,,/UC_Sound Tune;Component/")))
                    {
                        dictionaryList.Add(dictionary);
                    }
                }//找到位置後刪除
            }
            catch { }
            for (int i = 0; i < dictionaryList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(dictionaryList[i]);
            }

            ResourceDictionary languageDictionary = new ResourceDictionary();
            try
            {
                // Setting Source loads the dictionary at once, so a missing file for DisplayLCID
                // throws here and falls back to 1033.xaml; if that also fails, Source stays null
                // and no language dictionary is added.
                languageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Langs/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    languageDictionary.Source = new Uri("pack://application:,,,/UC_Sound Tune;Component/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                }
            }
            if (languageDictionary.Source != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(languageDictionary);
            }

            ResourceDictionary ImgDictionary = new ResourceDictionary();
            try
            {
                // Several UI_Platform values share a file, for example 2, 5, 9, 13 and 22 all load
                // CreateCenter.xaml, and any unlisted value such as 14 loads Gaming.xaml.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/Gaming.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 2: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 5: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 6: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/Gaming.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 15: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 16: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 3: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 4: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 7: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/HighContrast.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 8: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/AMG.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 9: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 10: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 11: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/STALKER.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 12: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/ToyStory.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 13: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute); break;
                    case 22: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/CreateCenter.xaml"), UriKind.RelativeOrAbsolute); break;
                    default: ImgDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Sound Tune;Component/Resources/Gaming.xaml"), UriKind.RelativeOrAbsolute); break;
                }
            }
            catch (Exception)
            {
                // Gaming.xaml is also used when loading the chosen file throws.
                ImgDictionary.Source = new Uri("pack://application:,,,/UC_Sound Tune;Component/Resources/Gaming.xaml", UriKind.RelativeOrAbsolute);
            }
            // Added after the language dictionary, so for a key defined in both, WPF's
            // merged-dictionary lookup returns the theme dictionary's value.
            Application.Current.Resources.MergedDictionaries.Add(ImgDictionary);
        }
    }
}
