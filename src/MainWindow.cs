/*
 * Drives a sound-tuning settings panel that chooses one of two layouts from BIOS identity values
 * and a JSON support list. It keeps checkboxes, combo boxes and mode radio buttons in step with
 * values under the registry key Component\Sound Tune and with MainData state calls. The
 * constructor sets isTwoMic, isThrMic and isProUI, and later handlers read them to choose between
 * the basic controls in Grid_VAC_APO_UI and the Pro controls. UserControl_Loaded applies
 * per-platform title images and restores Pro state. Device lists arrive from MainData as
 * comma-separated strings plus saved indices, and the WMI event handlers rebuild them or apply
 * queued toggle codes on the UI dispatcher.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Microsoft.Win32;
using System.Management;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_Sound_Tune
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// SetSupportState reads these two flags to choose Visible or Hidden for the uplink and
        /// downlink control groups. Both start true, so both groups stay visible unless a flag is
        /// cleared before that call.
        /// </summary>
        bool bSupportUL = true;
        bool bSupportDL = true;
        /// <summary>
        /// Stays false while the constructor restores the basic layout, so any basic-view Checked
        /// or Unchecked handler run by the constructor's IsChecked assignments returns at once and
        /// writes nothing to the registry. It becomes true only at the end of the basic-layout
        /// branch. On the Pro path it stays false, which leaves those basic handlers inert.
        /// </summary>
        bool bInitial = false;
        public int FeatureState = 1;
        /// <summary>
        /// Tip countdowns in 100 ms ticks, polled by two background tasks started in the
        /// constructor; -1 means idle. A Checked handler sets 30: the task decrements 30, 29 … 1,
        /// and at 0 it dispatches the collapse and drops to -1. The tip therefore hides about 3 s
        /// after the box is ticked. Unchecked handlers write -1, which stops a running countdown.
        /// </summary>
        int iMicTipsCount = -1;
        int iSpeTipsCount = -1;
        /// <summary>
        /// Registry path read with GetExternKeyValue for the SystemFamily, BaseBoardProduct and
        /// SystemProductName values that select the layout.
        /// </summary>
        const string str_RegBiosPath = @"HARDWARE\DESCRIPTION\System\BIOS";
        //是否两麦克风的设备
        bool isTwoMic = false;
        /// <summary>
        /// The constructor never leaves isTwoMic and isThrMic both true, because a three-mic match
        /// clears isTwoMic. Both can be false while isProUI is true.
        /// ApplyConferenceOptionVisibility and NormalizeConferenceModeForCurrentDevice each give
        /// that case its own branch.
        /// </summary>
        bool isThrMic = false; //是否三麦克风的设备
        /// <summary>
        /// Chooses between the Pro controls (true) and the basic controls (false) in Loaded, in the
        /// device-change refresh and in the toggle-code handler. It keeps its default false when
        /// the support file is empty.
        /// </summary>
        bool isProUI; //是否只用新UI

        /// <summary>
        /// Declares the wininet function that UserControl_Loaded calls in the basic layout to
        /// decide whether the web link and the video button are shown. The flags it fills in are
        /// not read afterwards.
        /// </summary>
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public static extern bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);

        /// <summary>
        /// Decides the layout before the control loads. When Sound Tune_List.dat has no content
        /// nothing below runs, so both grids keep their markup visibility and isProUI stays false.
        /// A listed board together with a listed family selects Pro. Otherwise the product name is
        /// searched in the two mic lists: a hit also selects Pro, and a miss builds the basic
        /// layout from stored flags and device lists.
        /// </summary>
        public MainWindow()
        {
            // Must run first, because every named control used below is created here.
            InitializeComponent();
            // Publishes this instance through MainData before any other MainData call in the
            // constructor.
            MainData.main_window = this;

            Sound_Tune_List soundtunelist;
            string sysFamily;
            string sysModel;
            string mktName;
            // The family and board values are tested against the support list with Contains, and
            // the forced-Pro test below needs both of them present. The product name is used only
            // by the fallback search.
            sysFamily = CS_CommonAPI.C_Registry.GetExternKeyValue(str_RegBiosPath, "SystemFamily");
            sysModel = CS_CommonAPI.C_Registry.GetExternKeyValue(str_RegBiosPath, "BaseBoardProduct");  //sysModel = Mobo
            mktName = CS_CommonAPI.C_Registry.GetExternKeyValue(str_RegBiosPath, "SystemProductName");
            // An empty or missing file content skips the whole layout decision, including event
            // wiring and device loading.
            string str_soundtunelist = CS_CommonAPI.C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + @"\Sound Tune_List.dat");
            if (!string.IsNullOrEmpty(str_soundtunelist))
            {
                // A null deserialization result is replaced by an empty list object, so every
                // null-conditional test below yields false and the product-name fallback runs.
                soundtunelist = CS_CommonAPI.EX_JSON.JSONDeSerializer<Sound_Tune_List>(str_soundtunelist);
                if (soundtunelist == null)
                {
                    soundtunelist = new Sound_Tune_List();
                }
                //Model == SystemProduct
                bool bSysModelExist = soundtunelist.SupportModel?.Contains(sysModel) == true;               //Mobo
                bool bSysFamilyExist = soundtunelist.SupportFamily?.Contains(sysFamily) == true;               //System
                // The Pro layout is forced here only when both the board and the family are
                // listed. One match alone falls through to the product-name fallback.
                if (bSysModelExist && bSysFamilyExist)
                {

                    Grid_VAC_APO_UI.Visibility = Visibility.Collapsed;
                    Grid_Pro_UI.Visibility = Visibility.Visible;
                    // Here the mic count comes from the board value. Because of the else-if, a
                    // board listed as two-mic is not tested against the three-mic list.
                    if (soundtunelist.TwoMicModel?.Contains(sysModel) == true) //是否两麦克风的设备
                    {
                        isTwoMic = true;
                    }
                    else if (soundtunelist.ThreeMicModel?.Contains(sysModel) == true) //是否三麦克风的设备
                    {
                        isThrMic = true;
                    }

                    //三麦优先于两麦
                    if (isThrMic)
                    {
                        isTwoMic = false;
                    }

                    // The Pro grid is shown here even when the board is in neither mic list, so the
                    // Pro path is taken in every case.
                    isProUI = true;

                    // The Pro combo handlers are attached in code before Get_Pro_Device runs. Its
                    // SelectedIndex assignments therefore fire them, which sets the tooltips and
                    // writes the chosen indices back through SetComboBoxSpeSelect and
                    // SetComboBoxMicSelect.
                    comboBox_Mic_Pro.SelectionChanged += ComboBox_Mic_Pro_SelectionChanged;
                    comboBox_Spe_Pro.SelectionChanged += ComboBox_Spe_Pro_SelectionChanged;

                    Get_Pro_Device();
                }
                else
                {
                    // fallback：如果厂商文件没写，但型号名包含双麦，也显示双麦UI
                    isTwoMic = soundtunelist.TwoMic?.Any(x =>  !string.IsNullOrEmpty(x) && !string.IsNullOrEmpty(mktName) && x.IndexOf(mktName, StringComparison.OrdinalIgnoreCase) >= 0) ?? false;
                    // Both mic tests run the reverse way from the board check: each list entry is
                    // searched for the product name, ignoring case. With the product name "Model
                    // A2", the entry "Model A2 Plus" matches; with the name "Model A2 Plus", the
                    // entry "Model A2" does not. An empty product name never matches, and a null
                    // list gives false.
                    isThrMic = soundtunelist.ThreeMic?.Any(x => !string.IsNullOrEmpty(x) && !string.IsNullOrEmpty(mktName) && x.IndexOf(mktName, StringComparison.OrdinalIgnoreCase) >= 0) ?? false;
                    // A product name found in both lists counts as three-mic.
                    if (isThrMic)
                    {
                        isTwoMic = false;
                    }
                    // Outside the forced-Pro branch, the Pro layout needs a mic-count match. With
                    // no match the basic layout is built below.
                    isProUI = isTwoMic || isThrMic;
                    if (isProUI == false) //未定义此型号的UI
                    {
                        Grid_VAC_APO_UI.Visibility = Visibility.Visible;
                        Grid_Pro_UI.Visibility = Visibility.Collapsed;
                        // NavigateUri holds the default link, but Hyperlink_RequestNavigate
                        // chooses the target itself by locale and marks the event handled.
                        this.Hyperlink_URL.NavigateUri = new Uri(DataCenter.ST_URL);

                        string str_Enabled;
                        // Each stored flag is compared after ToLower, so "True" and "TRUE" both
                        // count as on. Any other value, or an empty one, pushes false. MainData
                        // therefore receives an explicit state for all four features at startup.
                        str_Enabled = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "EnabledUL");
                        if (!string.IsNullOrEmpty(str_Enabled))
                        {
                            if (str_Enabled.ToLower() == "true")
                            {
                                // While bInitial is false, a Checked handler does nothing. The
                                // icon, the sub-option enablement and the MainData state are
                                // therefore set by hand on these lines.
                                ckbUL.IsChecked = true;
                                ckbUL_Wisper.IsEnabled = true;
                                imgMic.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_R_ON").ToString()));
                                MainData.SetULState(true);
                            }
                            else
                            {
                                MainData.SetULState(false);
                            }
                        }
                        else
                        {
                            MainData.SetULState(false);
                        }

                        // The Wisper option is restored from its own stored value whether or not
                        // uplink is on. Only the uplink-on branch above makes it enabled.
                        str_Enabled = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "EnabledWisper");
                        if (!string.IsNullOrEmpty(str_Enabled))
                        {
                            if (str_Enabled.ToLower() == "true")
                            {
                                ckbUL_Wisper.IsChecked = true;
                                MainData.SetWisperState(true);
                            }
                            else
                            {
                                MainData.SetWisperState(false);
                            }
                        }
                        else
                        {
                            MainData.SetWisperState(false);
                        }

                        // Downlink and its listen-normalize sub-option follow the same restore
                        // pattern as uplink and Wisper above, with EnabledDL and
                        // EnabledListenNormalize.
                        str_Enabled = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "EnabledDL");
                        if (!string.IsNullOrEmpty(str_Enabled))
                        {
                            if (str_Enabled.ToLower() == "true")
                            {
                                ckbDL.IsChecked = true;
                                ckbDL_ListenNormalize.IsEnabled = true;
                                imgSpe.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_L_ON").ToString()));
                                MainData.SetDLState(true);
                            }
                            else
                            {
                                MainData.SetDLState(false);
                            }
                        }
                        else
                        {
                            MainData.SetDLState(false);
                        }

                        str_Enabled = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "EnabledListenNormalize");
                        if (!string.IsNullOrEmpty(str_Enabled))
                        {
                            if (str_Enabled.ToLower() == "true")
                            {
                                ckbDL_ListenNormalize.IsChecked = true;
                                MainData.SetListenNormalizeState(true);
                            }
                            else
                            {
                                MainData.SetListenNormalizeState(false);
                            }
                        }
                        else
                        {
                            MainData.SetListenNormalizeState(false);
                        }

                        // Loops without end, checking the mic tip counter every 100 ms. The
                        // collapse goes through the application dispatcher because the text box
                        // belongs to the UI thread, while the counter is decremented on this
                        // task's thread.
                        Task.Factory.StartNew(() =>
                        {
                            while (true)
                            {
                                if (this.iMicTipsCount >= 0)
                                {
                                    if (this.iMicTipsCount == 0)
                                    {
                                        Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                                        {
                                            this.tbxMicTips.Visibility = Visibility.Collapsed;
                                        });
                                    }
                                    this.iMicTipsCount--;
                                }
                                Thread.Sleep(100);
                            }
                        });

                        // The same countdown loop for the speaker tip, driven by iSpeTipsCount.
                        Task.Factory.StartNew(() =>
                        {
                            while (true)
                            {
                                if (this.iSpeTipsCount >= 0)
                                {
                                    if (this.iSpeTipsCount == 0)
                                    {
                                        Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                                        {
                                            this.tbxSpeTips.Visibility = Visibility.Collapsed;
                                        });
                                    }
                                    this.iSpeTipsCount--;
                                }
                                Thread.Sleep(100);
                            }
                        });

                        string str_ComboBoxList;
                        int iCombSelect;

                        // Index 2 returns the microphone list and index 1 the speaker list, each
                        // as a comma-separated string. GetComboBoxSelect with the same index
                        // returns the saved selection.
                        str_ComboBoxList = MainData.GetComboBoxList(2);
                        iCombSelect = -1;
                        try
                        {
                            // A value that cannot be converted leaves -1, which the range check
                            // below treats as no saved selection.
                            iCombSelect = Convert.ToInt32(MainData.GetComboBoxSelect(2));
                        }
                        catch
                        { }
                        // Attached before the items are added, so restoring the saved index fires
                        // it. That sets the tooltip and writes the index back through
                        // SetComboBoxMicSelect.
                        ComboBox_Mic.SelectionChanged += ComboBox_Mic_SelectionChanged;
                        // A list string of length 0 or 1 is treated as no devices. For example,
                        // "A,B" splits into two items.
                        if (str_ComboBoxList.Length > 1)
                        {
                            string[] devices = str_ComboBoxList.Split(',');
                            int i;
                            for (i = 0; i < devices.Length; i++)
                            {
                                ComboBox_Mic.Items.Add(devices[i]);
                            }
                            // Continuing the "A,B" example: a saved index of 1 selects B, while a
                            // saved 2 or -1 leaves nothing selected in the basic layout.
                            if (iCombSelect >= 0 && iCombSelect < ComboBox_Mic.Items.Count)
                            {
                                ComboBox_Mic.SelectedIndex = iCombSelect;
                            }
                        }

                        if (ComboBox_Mic.Items.Count == 0)
                        {
                            try
                            {
                                // With no devices a placeholder item is shown. The literal text is
                                // used when adding the resource throws.
                                ComboBox_Mic.Items.Add(TryFindResource("PASTStringNoDevice"));
                            }
                            catch
                            {
                                ComboBox_Mic.Items.Add("No Device");
                            }
                            // Selecting the placeholder fires the selection handler, which stores
                            // index 0.
                            ComboBox_Mic.SelectedIndex = 0;
                            ComboBox_Mic.IsEnabled = false;
                            ckbUL.IsEnabled = false;
                            // If these assignments reach the basic Unchecked handlers, bInitial is
                            // still false, so EnabledUL and EnabledWisper stay as stored in the
                            // registry. MainData is switched off directly on the lines that
                            // follow.
                            ckbUL.IsChecked = false;
                            ckbUL_Wisper.IsEnabled = false;
                            ckbUL_Wisper.IsChecked = false;
                            MainData.SetWisperState(false);
                            imgMic.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_R_OFF").ToString()));
                            MainData.SetULState(false);
                            this.tbxMicTips.Visibility = Visibility.Collapsed;
                        }

                        // The speaker list repeats the microphone steps with index 1, the downlink
                        // checkbox and listen-normalize.
                        str_ComboBoxList = MainData.GetComboBoxList(1);
                        iCombSelect = -1;
                        try
                        {
                            iCombSelect = Convert.ToInt32(MainData.GetComboBoxSelect(1));
                        }
                        catch
                        { }
                        ComboBox_Spe.SelectionChanged += ComboBox_Spe_SelectionChanged;
                        if (str_ComboBoxList.Length > 1)
                        {
                            string[] devices = str_ComboBoxList.Split(',');
                            int i;
                            for (i = 0; i < devices.Length; i++)
                            {
                                ComboBox_Spe.Items.Add(devices[i]);
                            }
                            if (iCombSelect >= 0 && iCombSelect < ComboBox_Spe.Items.Count)
                            {
                                ComboBox_Spe.SelectedIndex = iCombSelect;
                            }
                        }

                        if (ComboBox_Spe.Items.Count == 0)
                        {
                            try
                            {
                                ComboBox_Spe.Items.Add(TryFindResource("PASTStringNoDevice"));
                            }
                            catch
                            {
                                ComboBox_Spe.Items.Add("No Device");
                            }
                            ComboBox_Spe.SelectedIndex = 0;
                            ComboBox_Spe.IsEnabled = false;
                            ckbDL.IsEnabled = false;
                            ckbDL.IsChecked = false;
                            ckbDL_ListenNormalize.IsEnabled = false;
                            ckbDL_ListenNormalize.IsChecked = false;
                            MainData.SetListenNormalizeState(false);
                            imgSpe.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_L_OFF").ToString()));
                            MainData.SetDLState(false);
                            this.tbxSpeTips.Visibility = Visibility.Collapsed;
                        }

                        // Set only after both lists and all stored flags are in place. From here
                        // on, the basic checkbox handlers persist user changes.
                        bInitial = true;
                    }
                    else
                    {
                        // A product-name match reaches the Pro layout, wired the same way as the
                        // forced-Pro branch above.
                        Grid_VAC_APO_UI.Visibility = Visibility.Collapsed;
                        Grid_Pro_UI.Visibility = Visibility.Visible;
                        comboBox_Mic_Pro.SelectionChanged += ComboBox_Mic_Pro_SelectionChanged;
                        comboBox_Spe_Pro.SelectionChanged += ComboBox_Spe_Pro_SelectionChanged;
                        Get_Pro_Device();
                    }
                }
            } // if (!string.IsNullOrEmpty(str_soundtunelist))
        }

        /// <summary>
        /// Runs each time the control enters the visual tree, so the image and text work below
        /// repeats on every load. The platform switch shows one title/banner set and collapses and
        /// clears the others. The basic layout then checks connectivity and localizes the link
        /// text. The Pro layout restores checkboxes, mode radios and description text from the
        /// registry.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // MainData is notified before any UI change in this handler.
            MainData.SendTabClick();
            // The "as string" cast leaves the title empty when the resource is missing or is not a
            // string.
            Power_Audio_Title.Text = TryFindResource("PASTStringTitle") as string;
            // Each case sets visibility for every title and banner element and clears the Source
            // of the hidden ones. Platforms 3 and 4 use the same banner as the default case but
            // show EVA_Title_Image.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 3:
                case 4:
                    EVA_Title_Image.Visibility = Visibility.Visible;
                    MLG_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_Title_Image.Source = null;
                    MH_Title_Image.Visibility = Visibility.Collapsed;
                    MH_Title_Image.Source = null;
                    MH_Title_Image_Pro.Visibility = Visibility.Collapsed;
                    MH_Title_Image_Pro.Source = null;
                    img_Banner.Source = TryFindResource("PowerAudio_Main_SoundTuneImage") as BitmapImage;
                    img_Banner.Visibility = Visibility.Visible;
                    img_Banner_Hunter.Source = null;
                    img_Banner_Hunter.Visibility = Visibility.Collapsed;

                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    MLG_S_Title_Image_Pro.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image_Pro.Source = null;
                    img_Banner_MLG_S.Visibility = Visibility.Collapsed;
                    img_Banner_MLG_S.Source = null;

                    break;
                case 9:
                    EVA_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_Title_Image.Visibility = Visibility.Visible;
                    MLG_Title_Image.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    MH_Title_Image.Visibility = Visibility.Collapsed;
                    MH_Title_Image.Source = null;
                    MH_Title_Image_Pro.Visibility = Visibility.Collapsed;
                    MH_Title_Image_Pro.Source = null;
                    img_Banner.Source = TryFindResource("PNG_DCv2_Banner") as BitmapImage;
                    img_Banner.Visibility = Visibility.Visible;
                    img_Banner_Hunter.Source = null;
                    img_Banner_Hunter.Visibility = Visibility.Collapsed;

                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    MLG_S_Title_Image_Pro.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image_Pro.Source = null;
                    img_Banner_MLG_S.Visibility = Visibility.Collapsed;
                    img_Banner_MLG_S.Source = null;
                    break;
                // Platform 10 shows the MH title images in both layouts and uses img_Banner_Hunter
                // instead of img_Banner.
                case 10:
                    EVA_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_Title_Image.Source = null;
                    MH_Title_Image.Visibility = Visibility.Visible;
                    MH_Title_Image.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    MH_Title_Image_Pro.Visibility = Visibility.Visible;
                    MH_Title_Image_Pro.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    img_Banner_Hunter.Source = TryFindResource("PNG_DCv2_Banner") as BitmapImage;
                    img_Banner_Hunter.Visibility = Visibility.Visible;
                    img_Banner.Visibility = Visibility.Collapsed;

                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    MLG_S_Title_Image_Pro.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image_Pro.Source = null;
                    img_Banner_MLG_S.Visibility = Visibility.Collapsed;
                    img_Banner_MLG_S.Source = null;
                    break;
                // Platforms 13 to 16 show the MLG_S title images and banner and hide every other
                // set.
                case 13:
                case 14:
                case 15:
                case 16:
                    EVA_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_Title_Image.Source = null;
                    MH_Title_Image.Visibility = Visibility.Collapsed;
                    MH_Title_Image.Source = null;
                    MH_Title_Image_Pro.Visibility = Visibility.Collapsed;
                    MH_Title_Image_Pro.Source = null;
                    img_Banner_Hunter.Source = null;
                    img_Banner_Hunter.Visibility = Visibility.Collapsed;
                    img_Banner.Visibility = Visibility.Collapsed;

                    MLG_S_Title_Image.Visibility = Visibility.Visible;
                    MLG_S_Title_Image.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    MLG_S_Title_Image_Pro.Visibility = Visibility.Visible;
                    MLG_S_Title_Image_Pro.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    img_Banner_MLG_S.Visibility = Visibility.Visible;
                    img_Banner_MLG_S.Source = TryFindResource("PNG_DCv2_Banner") as BitmapImage;
                    break;
                default:
                    EVA_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_Title_Image.Source = null;
                    MH_Title_Image.Visibility = Visibility.Collapsed;
                    MH_Title_Image.Source = null;
                    MH_Title_Image_Pro.Visibility = Visibility.Collapsed;
                    MH_Title_Image_Pro.Source = null;
                    img_Banner.Source = TryFindResource("PowerAudio_Main_SoundTuneImage") as BitmapImage;
                    img_Banner.Visibility = Visibility.Visible;
                    img_Banner_Hunter.Source = null;
                    img_Banner_Hunter.Visibility = Visibility.Collapsed;

                    MLG_S_Title_Image.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image.Source = null;
                    MLG_S_Title_Image_Pro.Visibility = Visibility.Collapsed;
                    MLG_S_Title_Image_Pro.Source = null;
                    img_Banner_MLG_S.Visibility = Visibility.Collapsed;
                    img_Banner_MLG_S.Source = null;
                    // Within the default case, platforms 5 and 6 get an image background from
                    // application resources. Any other unlisted platform clears the background.
                    if (DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6)
                    {
                        this.Background = new ImageBrush((Application.Current.TryFindResource("PNG_DCv2_bg_nothing") as BitmapImage));
                    }
                    else
                    {
                        this.Background = null;
                    }
                    break;
            }
           
            try
            {
                //判断网络连通性
                if (isProUI == false)
                {
                    // Connectivity is checked once per load. A later change in the connection does
                    // not update the link or the button.
                    uint uiFlags = 0;
                    if (InternetGetConnectedState(ref uiFlags, 0))
                    {
                        this.tb_HyperLink.Visibility = Visibility.Visible;
                        this.btnPlayVideo.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.tb_HyperLink.Visibility = Visibility.Collapsed;
                        this.btnPlayVideo.Visibility = Visibility.Collapsed;
                    }

                    //刷新Hyperlink的文本內容
                    foreach (var t in tb_HyperLink.Inlines)
                    {
                        if (t is Hyperlink h)
                        {
                            foreach (var t1 in h.Inlines)
                            {
                                if (t1 is Run r)
                                {
                                    r.Text = TryFindResource("PASTString_HyperLink_Content") as string;
                                    return; //跳出循环
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Conference option visibility is fixed before any radio is checked below.
                    ApplyConferenceOptionVisibility();

                    string str_DL;
                    string str_UL;
                    str_DL = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "EnabledDL");
                    str_UL = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "EnabledUL");
                    // Unlike in the basic layout, these comparisons are exact and case-sensitive,
                    // so "True" does not turn a checkbox on here. The downlink branch also calls
                    // SetDLState directly, while the uplink branch only sets the checkbox.
                    if (str_DL.Equals("true"))
                    {
                        checkBox_Spe_Pro.IsChecked = true;
                        MainData.SetDLState(true);
                    }

                    if (str_UL.Equals("true"))
                    {
                        checkBox_Mic_Pro.IsChecked = true; //checkBox_Mic_Pro.IsChecked会被设置为true
                    }

                    str_DL = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "EnabledListenNormalize");
                    if (str_DL.Equals("true"))
                    {
                        checkBox_Spe_Pro_ListenNormalize.IsChecked = true;
                    }

                    //模式
                    string Pro_Mode = string.Empty;
                    // Pro_Mode and Conference_Mode are read once here. They are used both to check
                    // the radios and to choose the description text.
                    Pro_Mode = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Pro_Mode");

                    //会議模式状态
                    string Conference_Mode = string.Empty;
                    Conference_Mode = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Conference_Mode");
                    // This call may rewrite Conference_Mode in the registry when the stored value
                    // is not offered on this device.
                    Conference_Mode = NormalizeConferenceModeForCurrentDevice(Conference_Mode);

                    // Any value other than StudioEQ or Conference, including an empty one, selects
                    // Standard. The default label being listed first does not change that.
                    switch (Pro_Mode)
                    {
                        default: //标准模式
                            RB_Mic_Pro_Standard.IsChecked = true;
                            break;
                        case "StudioEQ":
                            RB_Mic_Pro_StudioEQ.IsChecked = true;
                            break;
                        case "Conference": //会议模式
                            RB_Mic_Pro_Conference.IsChecked = true;
                            // The Front variants show sp_Mic_NBFuncUI and SPmode or unknown values
                            // hide it. In both cases the panel changes only while the Pro mic
                            // checkbox is on.
                            switch (Conference_Mode)
                            {
                                case "Front":
                                case "FrontPrecise":
                                case "FrontLeft":
                                case "FrontRight":
                                case "FrontRear":
                                    if (checkBox_Mic_Pro.IsChecked == true)
                                    {
                                        sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                    }
                                    break;
                                default:
                                    if (checkBox_Mic_Pro.IsChecked == true)
                                    {
                                        sp_Mic_NBFuncUI.Visibility = Visibility.Collapsed;
                                    }
                                    break;
                            }
                            break;
                    }
                    // The description text is set from the stored values directly, independent of
                    // any radio Checked handler.
                    ReLoad_Pro_Desc(Pro_Mode, Conference_Mode); //初始化UI的文案

                    // Display LCID 1049 gets its own style for the SPmode radio; every other
                    // locale uses the common style.
                    if (DataCenter.PlatformInfo.DisplayLCID == 1049)
                    {
                        RB_Mic_Pro_SPmode.Style = TryFindResource("Style_CheckBox_SPmode_1049") as Style;
                    }
                    else
                    {
                        RB_Mic_Pro_SPmode.Style = TryFindResource("Style_CheckBox_SPmode") as Style;
                    }
                }
            }
            catch (Exception ex)
            {
                MainData.WriteErrorLog($"UserControl_Loaded failed: {ex}");
            }
        }

        #region ApplyConferenceOptionVisibility
        /// <summary>
        /// SP_TwoMicConferenceFunc and SP_ThreeMicFunc are collapsed in all three branches; the
        /// branches differ only in which Front radios are visible. Three-mic and the neither-flag
        /// case show Front and FrontPrecise, and two-mic shows FrontRear. The visibility of
        /// FrontLeft, FrontRight and SPmode is not changed here.
        /// </summary>
        private void ApplyConferenceOptionVisibility()
        {
            if (isThrMic && !isTwoMic)
            {
                // 三麦：显示 FrONT / FrONT(Precise)
                // 不显示 双麦的两个选项
                this.SP_TwoMicConferenceFunc.Visibility = Visibility.Collapsed;

                this.SP_ThreeMicFunc.Visibility = Visibility.Collapsed;

                this.RB_Mic_Pro_Front.Visibility = Visibility.Visible;
                this.RB_Mic_Pro_FrontPrecise.Visibility = Visibility.Visible;
                this.RB_Mic_Pro_FrontRear.Visibility = Visibility.Collapsed;
            }
            else if (isTwoMic && !isThrMic)
            {
                // 双麦：显示 SPmode + FrONT REAR
                // 不显示 三麦的 FrONT / FrONT Precise
                this.SP_TwoMicConferenceFunc.Visibility = Visibility.Collapsed;

                this.SP_ThreeMicFunc.Visibility = Visibility.Collapsed;

                this.RB_Mic_Pro_Front.Visibility = Visibility.Collapsed;
                this.RB_Mic_Pro_FrontPrecise.Visibility = Visibility.Collapsed;
                this.RB_Mic_Pro_FrontRear.Visibility = Visibility.Visible;
            }
            else
            {
                // 非双/三麦（防御性兜底）：先按三麦策略显示，避免不显示任何选项
                this.SP_TwoMicConferenceFunc.Visibility = Visibility.Collapsed;
                this.SP_ThreeMicFunc.Visibility = Visibility.Collapsed;

                this.RB_Mic_Pro_Front.Visibility = Visibility.Visible;
                this.RB_Mic_Pro_FrontPrecise.Visibility = Visibility.Visible;
                this.RB_Mic_Pro_FrontRear.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maps a stored Conference_Mode to one this device offers, and writes the replacement back
        /// when it changes. On a two-mic device, "Front", an empty value or any other value becomes
        /// "FrontRear". On a three-mic device, "FrontRear", "FrontLeft" or "FrontRight" becomes
        /// "Front". When neither flag is set, the value passes through unchanged and nothing is
        /// written.
        /// </summary>
        private string NormalizeConferenceModeForCurrentDevice(string conferenceMode)
        {
            if (isTwoMic && !isThrMic)
            {
                // Two-mic: only keep SPmode or FrontRear.
                if (conferenceMode != "SPmode" && conferenceMode != "FrontRear")
                {
                    conferenceMode = "FrontRear";
                    MainData.SetRegKey("Sound Tune", "Conference_Mode", conferenceMode, RegistryValueKind.String);
                }
            }
            else if (isThrMic && !isTwoMic)
            {
                // Three-mic: FrontLeft/FrontRight are hidden, fall back to Front.
                if (conferenceMode != "SPmode" && conferenceMode != "Front" && conferenceMode != "FrontPrecise")
                {
                    conferenceMode = "Front";
                    MainData.SetRegKey("Sound Tune", "Conference_Mode", conferenceMode, RegistryValueKind.String);
                }
            }

            // Callers switch on this returned value, not on the raw registry read.
            return conferenceMode;
        }
        #endregion

        #region BtnPlayVideo_Click
        /// <summary>
        /// Locale 2052 on either the display or the OS selects ST_URL_CN; any other locale selects
        /// ST_URL. The launch task is not awaited, so its result is not observed here.
        /// </summary>
        private void BtnPlayVideo_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PlatformInfo.DisplayLCID == 2052 || DataCenter.PlatformInfo.OS_LCID == 2052)
            {
                Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.ST_URL_CN));
            }
            else
            {
                Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.ST_URL));
            }
        }
        #endregion

        #region Hyperlink_RequestNavigate
        /// <summary>
        /// Ignores the hyperlink's own NavigateUri and picks the target by the same locale rule as
        /// the video button. Setting Handled stops the routed event here.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            if (DataCenter.PlatformInfo.DisplayLCID == 2052 || DataCenter.PlatformInfo.OS_LCID == 2052)
            {
                Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.ST_URL_CN));
            }
            else
            {
                Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.ST_URL));
            }
            e.Handled = true;
        }
        #endregion

        #region http_Hyperlink_MouseEnter
        /// <summary>
        /// Platforms 1 and 2 get one fixed colour, and platforms 3 and 4 another. MouseLeave sets
        /// the same colours, so the link keeps that colour after hovering. Other platforms are left
        /// unchanged.
        /// </summary>
        private void http_Hyperlink_MouseEnter(object sender, MouseEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform.Equals(1) || DataCenter.PlatformInfo.UI_Platform.Equals(2))
            {
                this.Hyperlink_URL.Foreground = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67));
            }
            else if (DataCenter.PlatformInfo.UI_Platform.Equals(3) || DataCenter.PlatformInfo.UI_Platform.Equals(4))
            {
                try
                {
                    // Any exception from the colour conversion is swallowed, leaving the current
                    // colour in place.
                    this.Hyperlink_URL.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#7e57c5"));
                }
                catch
                {
                }
            }
        }
        #endregion

        #region http_Hyperlink_MouseLeave
        private void http_Hyperlink_MouseLeave(object sender, MouseEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform.Equals(1) || DataCenter.PlatformInfo.UI_Platform.Equals(2))
            {
                this.Hyperlink_URL.Foreground = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67));
            }
            else if (DataCenter.PlatformInfo.UI_Platform.Equals(3) || DataCenter.PlatformInfo.UI_Platform.Equals(4))
            {
                try
                {
                    this.Hyperlink_URL.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#7e57c5"));
                }
                catch
                {
                }
            }
        }
        #endregion

        #region ComboBox_Spe_SelectionChanged
        /// <summary>
        /// SelectedIndex is -1 while Items.Clear() runs during a device refresh, and the range
        /// guard returns before indexing. Any valid change, including one made from code, updates
        /// the tooltip to the device text and stores the index through SetComboBoxSpeSelect.
        /// </summary>
        private void ComboBox_Spe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ComboBox_Spe.SelectedIndex < 0 || ComboBox_Spe.SelectedIndex >= ComboBox_Spe.Items.Count)
                {
                    return;
                }

                ComboBox_Spe.ToolTip = ComboBox_Spe.Items[ComboBox_Spe.SelectedIndex].ToString();

                MainData.SetComboBoxSpeSelect(ComboBox_Spe.SelectedIndex);
            }
            catch (Exception ex)
            {
                MainData.WriteErrorLog("Spe combo selected catch: " + ex.Message);
            }
        }
        #endregion

        #region ComboBox_Mic_SelectionChanged
        /// <summary>
        /// Uses the same guard and storage as the speaker handler, through SetComboBoxMicSelect.
        /// </summary>
        private void ComboBox_Mic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ComboBox_Mic.SelectedIndex < 0 || ComboBox_Mic.SelectedIndex >= ComboBox_Mic.Items.Count)
                {
                    return;
                }

                ComboBox_Mic.ToolTip = ComboBox_Mic.Items[ComboBox_Mic.SelectedIndex].ToString();

                MainData.SetComboBoxMicSelect(ComboBox_Mic.SelectedIndex);

            }
            catch (Exception ex)
            {
                MainData.WriteErrorLog("Mic combo selected catch: " + ex.Message);
            }
        }
        #endregion

        #region SetSupportState
        /// <summary>
        /// Hidden rather than Collapsed keeps each group's layout space, so the other group does
        /// not move when one group is turned off.
        /// </summary>
        private void SetSupportState()
        {
            this.ckbUL.Visibility = bSupportUL ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            this.tbxMic.Visibility = bSupportUL ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            this.ComboBox_Mic.Visibility = bSupportUL ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            this.imgMic.Visibility = bSupportUL ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            this.ckbDL.Visibility = bSupportDL ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            this.tbxSpe.Visibility = bSupportDL ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            this.ComboBox_Spe.Visibility = bSupportDL ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            this.imgSpe.Visibility = bSupportDL ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }
        #endregion

        #region CheckBox_Checked_1
        /// <summary>
        /// Ignored until bInitial is true. Turning uplink on shows the tip for about 3 s (counter
        /// 30 at 100 ms ticks), enables Wisper and stores EnabledUL. The current mic selection is
        /// sent to MainData before SetULState(true).
        /// </summary>
        private void CheckBox_Checked_1(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }

            this.imgMic.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_R_ON").ToString()));
            this.tbxMicTips.Visibility = Visibility.Visible;
            this.iMicTipsCount = 30;
            this.ckbUL_Wisper.IsEnabled = true;

            MainData.SetRegKey("Sound Tune", "EnabledUL", "true", RegistryValueKind.String);

            // The selection is resent only when a real device index is selected; an index of -1
            // skips it.
            if (ComboBox_Mic.SelectedIndex >= 0 && ComboBox_Mic.SelectedIndex < ComboBox_Mic.Items.Count)
            {
                MainData.SetComboBoxMicSelect(ComboBox_Mic.SelectedIndex);
            }

            MainData.SetULState(true);
        }
        #endregion

        #region CheckBox_Unchecked_1
        /// <summary>
        /// Setting the counter to -1 stops a running countdown. Wisper is disabled, but this
        /// handler neither unchecks it nor calls SetWisperState; only uplink is switched off and
        /// stored as false.
        /// </summary>
        private void CheckBox_Unchecked_1(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }

            this.imgMic.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_R_OFF").ToString()));
            this.tbxMicTips.Visibility = Visibility.Collapsed;
            this.iMicTipsCount = -1;
            this.ckbUL_Wisper.IsEnabled = false;

            MainData.SetRegKey("Sound Tune", "EnabledUL", "false", RegistryValueKind.String);
            MainData.SetULState(false);
        }
        #endregion

        #region CheckBox_Checked_2
        /// <summary>
        /// The downlink counterpart of CheckBox_Checked_1: speaker tip countdown of 30,
        /// listen-normalize enabled, EnabledDL stored, and the speaker selection resent before
        /// SetDLState(true).
        /// </summary>
        private void CheckBox_Checked_2(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }

            this.imgSpe.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_L_ON").ToString()));
            this.tbxSpeTips.Visibility = Visibility.Visible;
            this.iSpeTipsCount = 30;
            this.ckbDL_ListenNormalize.IsEnabled = true; //Listen Normalize

            MainData.SetRegKey("Sound Tune", "EnabledDL", "true", RegistryValueKind.String);


            if (ComboBox_Spe.SelectedIndex >= 0 && ComboBox_Spe.SelectedIndex < ComboBox_Spe.Items.Count)
            {
                MainData.SetComboBoxSpeSelect(ComboBox_Spe.SelectedIndex);
            }

            MainData.SetDLState(true);
        }
        #endregion

        #region CheckBox_Unchecked_2
        /// <summary>
        /// The downlink counterpart of CheckBox_Unchecked_1. Listen-normalize is disabled, but its
        /// checked state and MainData state are not changed here.
        /// </summary>
        private void CheckBox_Unchecked_2(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }

            this.imgSpe.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_L_OFF").ToString()));
            this.tbxSpeTips.Visibility = Visibility.Collapsed;
            this.iSpeTipsCount = -1;

            this.ckbDL_ListenNormalize.IsEnabled = false; //Listen Normalize

            MainData.SetRegKey("Sound Tune", "EnabledDL", "false", RegistryValueKind.String);
            MainData.SetDLState(false);
        }
        #endregion

        #region CkbUL_Wisper_Checked
        /// <summary>
        /// Pushes the Wisper state first and then stores EnabledWisper. Both steps are skipped
        /// while the constructor is restoring the layout.
        /// </summary>
        private void CkbUL_Wisper_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }

            MainData.SetWisperState(true);
            MainData.SetRegKey("Sound Tune", "EnabledWisper", "true", RegistryValueKind.String);
        }
        #endregion

        #region CkbUL_Wisper_Unchecked
        private void CkbUL_Wisper_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }

            MainData.SetWisperState(false);
            MainData.SetRegKey("Sound Tune", "EnabledWisper", "false", RegistryValueKind.String);
        }
        #endregion

        #region CkbDL_ListenNormalize_Checked
        /// <summary>
        /// Pushes the listen-normalize state and stores EnabledListenNormalize, under the same
        /// bInitial rule as Wisper.
        /// </summary>
        private void CkbDL_ListenNormalize_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }

            MainData.SetListenNormalizeState(true);
            MainData.SetRegKey("Sound Tune", "EnabledListenNormalize", "true", RegistryValueKind.String);
        }
        #endregion

        #region CkbDL_ListenNormalize_Unchecked
        private void CkbDL_ListenNormalize_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }

            MainData.SetListenNormalizeState(false);
            MainData.SetRegKey("Sound Tune", "EnabledListenNormalize", "false", RegistryValueKind.String);
        }
        #endregion

        #region Wisper_MouseEnter
        /// <summary>
        /// Shows the explanation border while the pointer is over the Wisper option; the MouseLeave
        /// handler hides it again.
        /// </summary>
        private void Wisper_MouseEnter(object sender, MouseEventArgs e)
        {
            this.borderWisper.Visibility = Visibility.Visible;
        }
        #endregion

        #region Wisper_MouseLeave
        private void Wisper_MouseLeave(object sender, MouseEventArgs e)
        {
            this.borderWisper.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region ListenNormalize_MouseEnter
        private void ListenNormalize_MouseEnter(object sender, MouseEventArgs e)
        {
            this.borderNormalize.Visibility = Visibility.Visible;
        }
        #endregion

        #region ListenNormalize_MouseLeave
        private void ListenNormalize_MouseLeave(object sender, MouseEventArgs e)
        {
            this.borderNormalize.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region SoundDeviceChangedEventWatcher_EventArrived
        /// <summary>
        /// Time of the last accepted device-change event. Starting at MinValue lets the first event
        /// through.
        /// </summary>
        private DateTime _lastSoundDeviceChangedTime = DateTime.MinValue;
        /// <summary>
        /// Events less than 10 s after the last accepted one are dropped. With events at 0 s, 4 s
        /// and 11 s, the 0 s event is accepted, the 4 s event is dropped (4 &lt; 10) and the 11 s
        /// event is accepted (11 − 0 ≥ 10). A dropped event does not move the timestamp.
        /// </summary>
        private readonly TimeSpan _soundDeviceChangeInterval = TimeSpan.FromSeconds(10);
        /// <summary>
        /// EnsureProModeStandardAsync waits up to 2 s for Pro_Mode to read back as Standard,
        /// rereading every 50 ms.
        /// </summary>
        private readonly TimeSpan _proModeSwitchTimeout = TimeSpan.FromSeconds(2);
        private readonly TimeSpan _proModePollingInterval = TimeSpan.FromMilliseconds(50);
        /// <summary>
        /// Raised by a WMI watcher. Being async void, it must catch its own exceptions, which the
        /// outer catch does silently. After debouncing, it asks MainData to refresh and waits 2.5
        /// s. It then reads both lists and the saved indices and rebuilds the active layout's combo
        /// boxes on the UI dispatcher. Finally it resends uplink and downlink state for checked
        /// boxes.
        /// </summary>
        internal async void SoundDeviceChangedEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                DateTime now = DateTime.Now;
                if (now - _lastSoundDeviceChangedTime < _soundDeviceChangeInterval)
                {
                    MainData.WriteErrorLog($"Skipped sound device change event due to 5-second interval rule.");
                    return;
                }
                // The timestamp is recorded before the registry check. An event ignored for
                // lacking a device id therefore still blocks events for the next 10 s.
                _lastSoundDeviceChangedTime = now;
                MainData.WriteErrorLog("Sound Device Changed");
                string str_ID = "";
                str_ID = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Voice Control\", "DefaultAudioDeviceId");
                if (string.IsNullOrEmpty(str_ID) == false)
                {
                    MainData.WriteErrorLog("Voice Control DefaultAudioDeviceId: " + str_ID);
                    // The lists are read only after the fixed 2.5 s pause that follows
                    // SetSoundDeviceChange.
                    MainData.SetSoundDeviceChange();
                    await Task.Delay(2500);

                    string data_Spe = MainData.GetComboBoxList(1);
                    string data_Mic = MainData.GetComboBoxList(2);

                    int selectMic = -1;
                    try
                    {
                        selectMic = Convert.ToInt32(MainData.GetComboBoxSelect(2));
                    }
                    catch { }

                    int selectSpe = -1;
                    try
                    {
                        selectSpe = Convert.ToInt32(MainData.GetComboBoxSelect(1));
                    }
                    catch { }

                    MainData.WriteErrorLog("Device refresh result Spe index: " + selectSpe.ToString()
                                           + ", Mic index: " + selectMic.ToString());

                    // The UI work is queued with BeginInvoke and awaited, so the method finishes
                    // only after the rebuild has run on the dispatcher.
                    if (isProUI == false)
                    {
                        await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.WriteErrorLog("cap device changed");

                            // Clearing resets SelectedIndex to -1, and the selection handler's
                            // guard returns for that case.
                            ComboBox_Mic.Items.Clear();
                            if (data_Mic.Length > 1)
                            {
                                string[] devices = data_Mic.Split(',');
                                for (int i = 0; i < devices.Length; i++)
                                {
                                    ComboBox_Mic.Items.Add(devices[i]);
                                }

                                if (selectMic >= 0 && selectMic < ComboBox_Mic.Items.Count)
                                {
                                    ComboBox_Mic.SelectedIndex = selectMic;
                                }
                            }

                            // With no devices, the uplink path is disabled and turned off in
                            // MainData, as in the constructor. Unlike the constructor, this path
                            // adds the placeholder resource with no literal fallback.
                            if (ComboBox_Mic.Items.Count == 0)
                            {
                                ComboBox_Mic.Items.Add(TryFindResource("PASTStringNoDevice"));
                                ComboBox_Mic.SelectedIndex = 0;
                                ComboBox_Mic.IsEnabled = false;
                                ckbUL.IsEnabled = false;
                                ckbUL.IsChecked = false;
                                ckbUL_Wisper.IsEnabled = false;
                                ckbUL_Wisper.IsChecked = false;
                                MainData.SetWisperState(false);
                                imgMic.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_R_OFF").ToString()));
                                MainData.SetULState(false);
                                tbxMicTips.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                // With devices, the combo box and the uplink checkbox are
                                // re-enabled. The checkbox state and the Wisper enablement are
                                // left as they were.
                                ComboBox_Mic.IsEnabled = true;
                                ckbUL.IsEnabled = true;
                            }

                            ComboBox_Spe.Items.Clear();
                            if (data_Spe.Length > 1)
                            {
                                string[] devices = data_Spe.Split(',');
                                for (int i = 0; i < devices.Length; i++)
                                {
                                    ComboBox_Spe.Items.Add(devices[i]);
                                }

                                if (selectSpe >= 0 && selectSpe < ComboBox_Spe.Items.Count)
                                {
                                    ComboBox_Spe.SelectedIndex = selectSpe;
                                }
                            }

                            if (ComboBox_Spe.Items.Count == 0)
                            {
                                ComboBox_Spe.Items.Add(TryFindResource("PASTStringNoDevice"));
                                ComboBox_Spe.SelectedIndex = 0;
                                ComboBox_Spe.IsEnabled = false;
                                ckbDL.IsEnabled = false;
                                ckbDL.IsChecked = false;
                                ckbDL_ListenNormalize.IsEnabled = false;
                                ckbDL_ListenNormalize.IsChecked = false;
                                MainData.SetListenNormalizeState(false);
                                imgSpe.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_L_OFF").ToString()));
                                MainData.SetDLState(false);
                                tbxSpeTips.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                ComboBox_Spe.IsEnabled = true;
                                ckbDL.IsEnabled = true;
                            }


                            // Uplink and downlink are resent when their boxes are still checked,
                            // after the lists hold the new devices. A box unchecked above sends
                            // nothing here.
                            if (ckbUL.IsChecked == true)
                            {
                                MainData.SetULState(true);
                            }

                            if (ckbDL.IsChecked == true)
                            {
                                MainData.SetDLState(true);
                            }
                        }));
                    }
                    else
                    {
                        await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // In the Pro layout, both lists are cleared first and then rebuilt. A
                            // list whose string has length 0 or 1 gets the placeholder.
                            comboBox_Spe_Pro.Items.Clear();
                            comboBox_Mic_Pro.Items.Clear();

                            if (data_Spe.Length > 1)
                            {
                                string[] devices = data_Spe.Split(',');
                                for (int i = 0; i < devices.Length; i++)
                                {
                                    comboBox_Spe_Pro.Items.Add(devices[i]);
                                }
                                if (selectSpe >= 0 && selectSpe < comboBox_Spe_Pro.Items.Count)
                                {
                                    comboBox_Spe_Pro.SelectedIndex = selectSpe;
                                }
                            }
                            else
                            {
                                comboBox_Spe_Pro.Items.Add(TryFindResource("PASTStringNoDevice"));
                            }


                            if (data_Mic.Length > 1)
                            {
                                string[] devices = data_Mic.Split(',');
                                for (int i = 0; i < devices.Length; i++)
                                {
                                    comboBox_Mic_Pro.Items.Add(devices[i]);
                                }

                                if (selectMic >= 0 && selectMic < comboBox_Mic_Pro.Items.Count)
                                {
                                    comboBox_Mic_Pro.SelectedIndex = selectMic;
                                }
                            }
                            else
                            {
                                comboBox_Mic_Pro.Items.Add(TryFindResource("PASTStringNoDevice"));
                            }

                            // A missing or out-of-range saved index falls back to the first item,
                            // so each Pro combo box ends the rebuild with a selection.
                            if (comboBox_Spe_Pro.Items.Count > 0 && comboBox_Spe_Pro.SelectedIndex < 0)
                            {
                                comboBox_Spe_Pro.SelectedIndex = 0;
                            }

                            if (comboBox_Mic_Pro.Items.Count > 0 && comboBox_Mic_Pro.SelectedIndex < 0)
                            {
                                comboBox_Mic_Pro.SelectedIndex = 0;
                            }

                            if (comboBox_Mic_Pro.Items.Count == 0)
                            {
                                return;
                            }

                            // An internal mic (the text "true", compared case-insensitively) shows
                            // SP_TwoMicFunc. Otherwise the panel is hidden and the mode radio is
                            // switched to StudioEQ when the stored Pro_Mode contains that text, or
                            // to Standard. This is a substring test, unlike the exact comparisons
                            // in Loaded.
                            string str_Pro_MicDev = comboBox_Mic_Pro.Items[comboBox_Mic_Pro.SelectedIndex].ToString();
                            if (!string.IsNullOrEmpty(str_Pro_MicDev))
                            {
                                string str = MainData.Get_Pro_Mic_Is_Internal(str_Pro_MicDev);
                                if (str.ToLower().Equals("true"))//内置Mic无需判断
                                {
                                    this.SP_TwoMicFunc.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    this.SP_TwoMicFunc.Visibility = Visibility.Collapsed;
                                    if (CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Pro_Mode").Contains("StudioEQ"))
                                    {
                                        RB_Mic_Pro_StudioEQ.IsChecked = true;
                                    }
                                    else
                                    {
                                        RB_Mic_Pro_Standard.IsChecked = true;
                                    }
                                }
                            } //end not empty


                            // State is resent for the checked Pro boxes once the new selection is
                            // in place.
                            if (checkBox_Mic_Pro.IsChecked == true)
                            {
                                MainData.SetULState(true);
                            }

                            if (checkBox_Spe_Pro.IsChecked == true)
                            {
                                MainData.SetDLState(true);
                            }
                        }));
                    }
                }
            }
            catch { }
        }
        #endregion

        #region OverwolfChangedEventWatcher_EventArrived
        /// <summary>
        /// Reads a pending toggle code from the Sound Tune key on the UI dispatcher and applies it
        /// to the checkboxes of the active layout. It only changes checkbox states; any storage or
        /// state calls follow from those checkboxes' change handlers. An empty value means nothing
        /// is pending.
        /// </summary>
        internal void OverwolfChangedEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke((Action)delegate ()
                {
                    string str_ID = "";
                    str_ID = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Overwolf");
                    if (string.IsNullOrEmpty(str_ID))
                    {
                        return;
                    }

                    if (isProUI)
                    {
                        switch (str_ID)
                        {
                            case "66": //DL On
                                {
                                    checkBox_Spe_Pro.IsChecked = true;
                                    break;
                                }
                            case "67": //DL Off
                                {
                                    checkBox_Spe_Pro.IsChecked = false;
                                    break;
                                }
                            case "68": //UL On
                                {
                                    checkBox_Mic_Pro.IsChecked = true;
                                    break;
                                }
                            case "69": //UL Off
                                {
                                    checkBox_Mic_Pro.IsChecked = false;
                                    break;
                                }
                            case "70": //VCM On
                                {
                                    checkBox_Spe_Pro.IsChecked = true;
                                    checkBox_Mic_Pro.IsChecked = true;
                                    break;
                                }
                            case "71": //VCM Off
                                {
                                    checkBox_Spe_Pro.IsChecked = false;
                                    checkBox_Mic_Pro.IsChecked = false;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        switch (str_ID)
                        {
                            case "66": //DL On
                                {
                                    ckbDL.IsChecked = true;
                                    break;
                                }
                            case "67": //DL Off
                                {
                                    ckbDL.IsChecked = false;
                                    break;
                                }
                            case "68": //UL On
                                {
                                    ckbUL.IsChecked = true;
                                    break;
                                }
                            case "69": //UL Off
                                {
                                    ckbUL.IsChecked = false;
                                    break;
                                }
                            case "70": //VCM On
                                {
                                    ckbDL.IsChecked = true;
                                    ckbUL.IsChecked = true;
                                    break;
                                }
                            case "71": //VCM Off
                                {
                                    ckbDL.IsChecked = false;
                                    ckbUL.IsChecked = false;
                                    break;
                                }
                        }

                        // Only the basic-layout branch logs the received code.
                        MainData.WriteErrorLog("str_Overwolf = " + str_ID);
                    }

                    // The value is cleared after every non-empty read, including codes not listed
                    // above, so each code is applied once.
                    MainData.SetRegKey("Sound Tune", "Overwolf", "", RegistryValueKind.String);
                });
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region CheckBox_Spe_Pro_Checked
        /// <summary>
        /// Has no bInitial guard, so any change of checkBox_Spe_Pro, from code or from the user,
        /// stores EnabledDL. It also resends the speaker selection when one is valid and calls
        /// SetDLState(true). Exceptions are swallowed.
        /// </summary>
        private void CheckBox_Spe_Pro_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Bor_SpeFunc.IsEnabled = true;

                MainData.SetRegKey("Sound Tune", "EnabledDL", "true", RegistryValueKind.String);

                if (comboBox_Spe_Pro.SelectedIndex >= 0 && comboBox_Spe_Pro.SelectedIndex < comboBox_Spe_Pro.Items.Count)
                {
                    MainData.SetComboBoxSpeSelect(comboBox_Spe_Pro.SelectedIndex);
                }

                MainData.SetDLState(true); //add call svr on checbox checked 

            }
            catch
            { }
        }
        #endregion

        #region CheckBox_Spe_Pro_Unchecked
        /// <summary>
        /// Disables the speaker function border and stores and pushes downlink off. The speaker
        /// selection is not touched.
        /// </summary>
        private void CheckBox_Spe_Pro_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Bor_SpeFunc.IsEnabled = false;

                MainData.SetRegKey("Sound Tune", "EnabledDL", "false", RegistryValueKind.String);

                MainData.SetDLState(false);    //add call svr on checbox checked 
            }
            catch
            { }
        }
        #endregion

        #region CheckBox_Spe_Pro_ListenNormalize_Checked
        /// <summary>
        /// The icon always follows the checkbox. The state and EnabledListenNormalize are written
        /// only while the checkbox is enabled; the Unchecked handler below writes both without that
        /// test.
        /// </summary>
        private void CheckBox_Spe_Pro_ListenNormalize_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.imgSpe_Pro.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_L_ON").ToString()));

                if (checkBox_Spe_Pro_ListenNormalize.IsEnabled)
                {
                    MainData.SetListenNormalizeState(true);
                    MainData.SetRegKey("Sound Tune", "EnabledListenNormalize", "true", RegistryValueKind.String);
                }
            }
            catch
            { }
        }
        #endregion

        #region CheckBox_Spe_Pro_ListenNormalize_Unchecked
        private void CheckBox_Spe_Pro_ListenNormalize_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.imgSpe_Pro.Source = new BitmapImage(new Uri(TryFindResource("PowerAudio_PIC_L_OFF").ToString()));

                MainData.SetListenNormalizeState(false);
                MainData.SetRegKey("Sound Tune", "EnabledListenNormalize", "false", RegistryValueKind.String);
            }
            catch
            { }
        }
        #endregion

        #region CheckBox_Mic_Pro_Checked
        /// <summary>
        /// Enables the mic function area and the mode description, resends the mic selection and
        /// stores EnabledUL. It then re-selects the stored Pro_Mode radio: each radio is unchecked,
        /// the thread spins for 10 ms, and the radio is checked again. Assigning true to an
        /// already-checked radio raises no Checked event, so this toggle makes sure one is raised.
        /// </summary>
        private void CheckBox_Mic_Pro_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                Bor_MicFunc.IsEnabled = true;
                Bor_Pro_Mode_Desc.Visibility = Visibility.Visible;

                if (comboBox_Mic_Pro.SelectedIndex >= 0 && comboBox_Mic_Pro.SelectedIndex < comboBox_Mic_Pro.Items.Count)
                {
                    MainData.SetComboBoxMicSelect(comboBox_Mic_Pro.SelectedIndex);
                }
                // Pro_Mode is read before EnabledUL is stored. An unknown or empty mode falls
                // through to the Standard re-selection.
                string str = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Pro_Mode");

                MainData.SetRegKey("Sound Tune", "EnabledUL", "true", RegistryValueKind.String);

                switch (str)
                {
                    case "StudioEQ":
                        {
                            RB_Mic_Pro_StudioEQ.IsChecked = false;
                            System.Threading.SpinWait.SpinUntil(() => false, 10); // 主线程阻塞 10 毫秒
                            RB_Mic_Pro_StudioEQ.IsChecked = true;
                            break;
                        }
                    case "Conference"://会议模式
                        {
                            RB_Mic_Pro_Conference.IsChecked = false;
                            System.Threading.SpinWait.SpinUntil(() => false, 10); // 主线程阻塞 10 毫秒
                            RB_Mic_Pro_Conference.IsChecked = true;

                            // Conference mode also normalizes the stored sub-mode, which may
                            // rewrite it. It shows sp_Mic_NBFuncUI for the Front variants and
                            // hides it for SPmode and other values.
                            string RegMode = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Conference_Mode");
                            RegMode = NormalizeConferenceModeForCurrentDevice(RegMode);

                            switch (RegMode)
                            {
                                case "Front":
                                case "FrontPrecise":
                                case "FrontLeft":
                                case "FrontRight":
                                case "FrontRear":
                                    {
                                        sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                        break;
                                    }
                                default:
                                    {
                                        sp_Mic_NBFuncUI.Visibility = Visibility.Collapsed;
                                        break;
                                    }
                            }
                            break;
                        }
                    default:
                        {
                            RB_Mic_Pro_Standard.IsChecked = false;
                            System.Threading.SpinWait.SpinUntil(() => false, 10); // 主线程阻塞 10 毫秒
                            RB_Mic_Pro_Standard.IsChecked = true;
                            break;
                        }
                }
            }
            catch
            { }
        }
        #endregion

        #region EnsureProModeStandardAsync
        /// <summary>
        /// Returns at once when Pro_Mode already reads Standard, ignoring case. Otherwise it stores
        /// Standard, stores EnabledUL as true and pushes uplink on. It then rereads Pro_Mode every
        /// 50 ms until the value reads Standard or 2 s pass, which gives about 41 reads at most.
        /// The first reread happens right after the write.
        /// </summary>
        private async Task EnsureProModeStandardAsync()
        {
            string currentMode = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Pro_Mode");
            if (string.Equals(currentMode, "Standard", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            MainData.SetRegKey("Sound Tune", "Pro_Mode", "Standard", RegistryValueKind.String);
            MainData.SetRegKey("Sound Tune", "EnabledUL", "true", RegistryValueKind.String);
            MainData.SetULState(true);

            DateTime deadline = DateTime.UtcNow.Add(_proModeSwitchTimeout);
            while (DateTime.UtcNow <= deadline)
            {
                string appliedMode = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Pro_Mode");
                if (string.Equals(appliedMode, "Standard", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                await Task.Delay(_proModePollingInterval);
            }

            // CheckBox_Mic_Pro_Unchecked catches this exception, logs it and skips its off steps.
            throw new TimeoutException("Pro_Mode switch to Standard timeout.");
        }
        #endregion

        #region CheckBox_Mic_Pro_Unchecked
        /// <summary>
        /// Uplink is turned off only after the mode is back to Standard. Pro_Mode is first set to
        /// Standard with uplink pushed on, and only then are EnabledUL and uplink set off. On a
        /// failed switch, the method returns before the mic area is disabled and before EnabledUL
        /// is set to false.
        /// </summary>
        private async void CheckBox_Mic_Pro_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                await EnsureProModeStandardAsync();
            }
            catch (Exception ex)
            {
                MainData.WriteErrorLog($"CheckBox_Mic_Pro_Unchecked EnsureProModeStandardAsync failed: {ex}");
                return;
            }

            Bor_MicFunc.IsEnabled = false;
            Bor_Pro_Mode_Desc.Visibility = Visibility.Collapsed; //hide by default and hide teh descriptions;

            try
            {
                MainData.SetRegKey("Sound Tune", "EnabledUL", "false", RegistryValueKind.String);
                MainData.SetULState(false);    //add call svr on checbox checked 
            }
            catch (Exception ex)
            {
                MainData.WriteErrorLog($"CheckBox_Mic_Pro_Unchecked OFF failed: {ex}");
            }

            // The direction panel is hidden last, whether or not the off write succeeded.
            sp_Mic_NBFuncUI.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Rb_UniversalFunc_Checked
        /// <summary>
        /// Handles the three top-level mic mode radios by Name, and each sets the description image
        /// and text. Storage is gated by rb.IsEnabled, which is also false when a parent such as
        /// Bor_MicFunc is disabled. A disabled mic area therefore updates the text without writing
        /// Pro_Mode. Conference differs: it writes CMD for the sub-mode and Pro_Mode regardless of
        /// IsEnabled.
        /// </summary>
        private void Rb_UniversalFunc_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is RadioButton)
                {
                    RadioButton rb = sender as RadioButton;
                    if (string.IsNullOrEmpty(rb.Name) == false)
                    {
                        switch (rb.Name)
                        {
                            case "RB_Mic_Pro_Standard": //标准麦 设置，RB_Conference_?都隐藏
                                img_FuncPng.Source = TryFindResource("PowerAudio_Pro_Mic_Off") as ImageSource;
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringStandard") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTStringStandard_Tips_1") as string;
                                tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Tips_2") as string;
                                tb_Pro_MicTips_Body_3.Text = TryFindResource("PASTStringGeneral_Tips_3") as string;

                                SP_Mic_Pro_Func.Visibility = Visibility.Collapsed;

                                if (rb.IsEnabled)
                                {
                                    sp_Mic_NBFuncUI.Visibility = Visibility.Collapsed;
                                    // Standard also stores EnabledUL as true and pushes uplink on.
                                    // EnsureProModeStandardAsync repeats these steps on the
                                    // unchecking path.
                                    MainData.SetRegKey("Sound Tune", "Pro_Mode", "Standard", RegistryValueKind.String);
                                    MainData.SetRegKey("Sound Tune", "EnabledUL", "true", RegistryValueKind.String);
                                    MainData.SetULState(true);
                                }
                                break;
                            case "RB_Mic_Pro_StudioEQ": //StudioEQ, RB_Conference_?都隐藏
                                img_FuncPng.Source = TryFindResource("PowerAudio_Pro_Mic_StudioEQ") as ImageSource;
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringStudioEQ") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTStringStudioEQ_Tips_1") as string;
                                tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Tips_2") as string;
                                tb_Pro_MicTips_Body_3.Text = TryFindResource("PASTStringGeneral_Tips_3") as string;
                                SP_Mic_Pro_Func.Visibility = Visibility.Collapsed;

                                if (rb.IsEnabled)
                                {
                                    sp_Mic_NBFuncUI.Visibility = Visibility.Collapsed;
                                    MainData.SetRegKey("Sound Tune", "Pro_Mode", "StudioEQ", RegistryValueKind.String);
                                    // StudioEQ writes the same name to both Pro_Mode and CMD.
                                    // Uplink state is not pushed here.
                                    MainData.SetRegKey("Sound Tune", "CMD", "StudioEQ", RegistryValueKind.String);
                                }
                                break;
                            case "RB_Mic_Pro_Conference":
                                this.SP_Mic_Pro_Func.Visibility = Visibility.Visible;

                                // Option visibility is applied and the stored sub-mode normalized
                                // before that sub-mode's radio is re-selected.
                                ApplyConferenceOptionVisibility();

                                string RegMode = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Conference_Mode");
                                RegMode = NormalizeConferenceModeForCurrentDevice(RegMode);
                                // Each known sub-mode is re-selected and written to CMD, and the
                                // direction panel is shown for the Front variants only when this
                                // radio is enabled. Any other value, including empty or SPmode,
                                // selects SPmode.
                                switch (RegMode)
                                {
                                    case "Front":
                                        RB_Mic_Pro_Front.IsChecked = false;
                                        System.Threading.SpinWait.SpinUntil(() => false, 10);
                                        RB_Mic_Pro_Front.IsChecked = true;
                                        MainData.SetRegKey("Sound Tune", "CMD", "Front", RegistryValueKind.String);
                                        if (rb.IsEnabled)
                                        {
                                            sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                        }
                                        break;
                                    case "FrontPrecise":
                                        RB_Mic_Pro_FrontPrecise.IsChecked = false;
                                        System.Threading.SpinWait.SpinUntil(() => false, 10);
                                        RB_Mic_Pro_FrontPrecise.IsChecked = true;
                                        MainData.SetRegKey("Sound Tune", "CMD", "FrontPrecise", RegistryValueKind.String);
                                        if (rb.IsEnabled)
                                        {
                                            sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                        }
                                        break;
                                    case "FrontLeft":
                                        RB_Mic_Pro_FrontLeft.IsChecked = false;
                                        System.Threading.SpinWait.SpinUntil(() => false, 10);
                                        RB_Mic_Pro_FrontLeft.IsChecked = true;
                                        MainData.SetRegKey("Sound Tune", "CMD", "FrontLeft", RegistryValueKind.String);
                                        if (rb.IsEnabled)
                                        {
                                            sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                        }
                                        break;
                                    case "FrontRight":
                                        System.Threading.SpinWait.SpinUntil(() => false, 10);
                                        RB_Mic_Pro_FrontRight.IsChecked = true;
                                        MainData.SetRegKey("Sound Tune", "CMD", "FrontRight", RegistryValueKind.String);
                                        if (rb.IsEnabled)
                                        {
                                            sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                        }
                                        break;
                                    case "FrontRear":
                                        RB_Mic_Pro_FrontRear.IsChecked = false;
                                        System.Threading.SpinWait.SpinUntil(() => false, 10);
                                        RB_Mic_Pro_FrontRear.IsChecked = true; //新双麦UI里默认值
                                        MainData.SetRegKey("Sound Tune", "CMD", "FrontRear", RegistryValueKind.String);
                                        if (rb.IsEnabled) //默认双麦里的设置
                                        {
                                            sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                        }
                                        break;
                                    default:
                                        RB_Mic_Pro_SPmode.IsChecked = false;
                                        System.Threading.SpinWait.SpinUntil(() => false, 10);
                                        RB_Mic_Pro_SPmode.IsChecked = true;
                                        MainData.SetRegKey("Sound Tune", "CMD", "SPmode", RegistryValueKind.String);
                                        break;
                                }
                                // Pro_Mode is written last, after the sub-mode command.
                                MainData.SetRegKey("Sound Tune", "Pro_Mode", "Conference", RegistryValueKind.String);
                                break;
                        }
                    }
                }
            }
            catch
            { }
        }
        #endregion

        #region Rb_NB_MicFunc_Checked
        /// <summary>
        /// Handles the conference sub-mode radios by Name. It sets the image and tip text, then,
        /// when the radio is enabled, stores Conference_Mode and CMD and shows or hides the
        /// direction panel. The powered-tips line appears only on three-mic devices: SPmode puts it
        /// in the third body line, and the Front variants in the second.
        /// </summary>
        private void Rb_NB_MicFunc_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is RadioButton)
                {
                    RadioButton rb = sender as RadioButton;
                    if (string.IsNullOrEmpty(rb.Name) == false)
                    {
                        switch (rb.Name)
                        {
                            case "RB_Mic_Pro_SPmode":
                                img_FuncPng.Source = TryFindResource("PowerAudio_Pro_Mic_SpeakerPhoneMode") as ImageSource;
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringSPmode") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTStringSpeakerPhone_Tips_1") as string;
                                tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringSpeakerPhone_Tips_2") as string;

                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_3.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Two-mic keeps the mode fixed; avoid any stale warning text.
                                    tb_Pro_MicTips_Body_3.Text = string.Empty;
                                }

                                if (rb.IsEnabled)
                                {
                                    sp_Mic_NBFuncUI.Visibility = Visibility.Collapsed;
                                    MainData.SetRegKey("Sound Tune", "Conference_Mode", "SPmode", RegistryValueKind.String);
                                    MainData.SetRegKey("Sound Tune", "CMD", "SPmode", RegistryValueKind.String);
                                }
                                break;
                            case "RB_Mic_Pro_Front":
                                img_FuncPng.Source = TryFindResource("PowerAudio_Pro_Mic_Front") as ImageSource;
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFront") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_Front") as string;

                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Two-mic should not show Topaz prompt on Front mode.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = string.Empty;

                                if (rb.IsEnabled)
                                {
                                    sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                    MainData.SetRegKey("Sound Tune", "Conference_Mode", "Front", RegistryValueKind.String);
                                    MainData.SetRegKey("Sound Tune", "CMD", "Front", RegistryValueKind.String);
                                }
                                break;
                            case "RB_Mic_Pro_FrontPrecise":
                                img_FuncPng.Source = TryFindResource("PowerAudio_Pro_Mic_FrontPrecise") as ImageSource;
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFrontPrecise") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_FrontPrecise") as string;

                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Two-mic should not show Topaz prompt on FrontPrecise mode.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = string.Empty;

                                if (rb.IsEnabled)
                                {
                                    sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                    MainData.SetRegKey("Sound Tune", "Conference_Mode", "FrontPrecise", RegistryValueKind.String);
                                    MainData.SetRegKey("Sound Tune", "CMD", "FrontPrecise", RegistryValueKind.String);
                                }
                                break;

                            case "RB_Mic_Pro_FrontLeft":
                                img_FuncPng.Source = TryFindResource("PowerAudio_Pro_Mic_FrontLeft") as ImageSource;
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFrontLeft") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_FrontLeft") as string;

                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Two-mic should not show the left-direction prompt line.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = string.Empty;

                                if (rb.IsEnabled)
                                {
                                    sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                    MainData.SetRegKey("Sound Tune", "Conference_Mode", "FrontLeft", RegistryValueKind.String);
                                    MainData.SetRegKey("Sound Tune", "CMD", "FrontLeft", RegistryValueKind.String);
                                }
                                break;

                            case "RB_Mic_Pro_FrontRight":
                                img_FuncPng.Source = TryFindResource("PowerAudio_Pro_Mic_FrontRight") as ImageSource;
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFrontRight") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_FrontRight") as string;

                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Two-mic should not show the right-direction prompt line.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = string.Empty;

                                if (rb.IsEnabled)
                                {
                                    sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                    MainData.SetRegKey("Sound Tune", "Conference_Mode", "FrontRight", RegistryValueKind.String);
                                    MainData.SetRegKey("Sound Tune", "CMD", "FrontRight", RegistryValueKind.String);
                                }
                                break;

                            // The two FrontRear radio names share one case and store the same
                            // mode.
                            case "RB_Mic_Pro_FrontRear":
                            case "RB_Mic_Pro_FrontRear_2Mic":
                                img_FuncPng.Source = TryFindResource("PowerAudio_Pro_Mic_FrontRear") as ImageSource;
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFrontRear") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_FrontRear") as string;
                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Two-mic should not show the Topaz prompt on FrontRear mode.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = string.Empty;

                                if (rb.IsEnabled)
                                {
                                    sp_Mic_NBFuncUI.Visibility = Visibility.Visible;
                                    MainData.SetRegKey("Sound Tune", "Conference_Mode", "FrontRear", RegistryValueKind.String);
                                    MainData.SetRegKey("Sound Tune", "CMD", "FrontRear", RegistryValueKind.String);
                                }
                                break;
                        }
                    }
                }
            }
            catch
            { }
        }
        #endregion

        #region ComboBox_Spe_Pro_SelectionChanged

        /// <summary>
        /// The Pro speaker counterpart of ComboBox_Spe_SelectionChanged, with the same range guard
        /// and storage.
        /// </summary>
        private void ComboBox_Spe_Pro_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (comboBox_Spe_Pro.SelectedIndex < 0 || comboBox_Spe_Pro.SelectedIndex >= comboBox_Spe_Pro.Items.Count)
                {
                    return;
                }

                comboBox_Spe_Pro.ToolTip = comboBox_Spe_Pro.Items[comboBox_Spe_Pro.SelectedIndex].ToString();

                MainData.SetComboBoxSpeSelect(comboBox_Spe_Pro.SelectedIndex);

            }
            catch (Exception ex)
            {
                MainData.WriteErrorLog("Spe combo selected catch: " + ex.Message);
            }
        }

        /// <summary>
        /// Besides storing the index, shows SP_TwoMicFunc for an internal mic and hides it for any
        /// other or empty device text. Unlike the refresh paths, it does not change the mode
        /// radios.
        /// </summary>
        private void ComboBox_Mic_Pro_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (comboBox_Mic_Pro.SelectedIndex < 0 || comboBox_Mic_Pro.SelectedIndex >= comboBox_Mic_Pro.Items.Count)
                {
                    return;
                }

                comboBox_Mic_Pro.ToolTip = comboBox_Mic_Pro.Items[comboBox_Mic_Pro.SelectedIndex].ToString();

                MainData.SetComboBoxMicSelect(comboBox_Mic_Pro.SelectedIndex);


                string str_Pro_MicDev = comboBox_Mic_Pro.Items[comboBox_Mic_Pro.SelectedIndex].ToString();
                if (!string.IsNullOrEmpty(str_Pro_MicDev))
                {
                    string str = MainData.Get_Pro_Mic_Is_Internal(str_Pro_MicDev);
                    if (str.ToLower().Equals("true"))//内置Mic无需设置
                    {
                        this.SP_TwoMicFunc.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.SP_TwoMicFunc.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    this.SP_TwoMicFunc.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MainData.WriteErrorLog("Mic combo selected catch: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills both Pro combo boxes from MainData and selects the saved indices. Unlike the basic
        /// layout, any non-empty string is accepted as a list, so a one-character string becomes
        /// one item.
        /// </summary>
        private void Get_Pro_Device()
        {
            try
            {
                comboBox_Spe_Pro.Items.Clear();
                comboBox_Mic_Pro.Items.Clear();

                string data_Spe = MainData.GetComboBoxList(1);
                string data_Mic = MainData.GetComboBoxList(2);

                if (!string.IsNullOrEmpty(data_Spe))
                {
                    string[] devices = data_Spe.Split(',');
                    for (int i = 0; i < devices.Length; i++)
                    {
                        comboBox_Spe_Pro.Items.Add(devices[i]);
                    }
                }
                else
                {
                    comboBox_Spe_Pro.Items.Add(TryFindResource("PASTStringNoDevice"));
                }

                if (!string.IsNullOrEmpty(data_Mic))
                {
                    string[] devices = data_Mic.Split(',');
                    for (int i = 0; i < devices.Length; i++)
                    {
                        comboBox_Mic_Pro.Items.Add(devices[i]);
                    }
                }
                else
                {
                    comboBox_Mic_Pro.Items.Add(TryFindResource("PASTStringNoDevice"));
                }

                int selectedSpe = -1;
                int selectedMic = -1;
                try
                {
                    selectedSpe = Convert.ToInt32(MainData.GetComboBoxSelect(1));
                }
                catch { }
                try
                {
                    selectedMic = Convert.ToInt32(MainData.GetComboBoxSelect(2));
                }
                catch { }

                if (comboBox_Spe_Pro.Items.Count > 0)
                {
                    // A missing or out-of-range saved index falls back to 0 rather than leaving
                    // nothing selected. For example, a saved 5 with two devices selects item 0.
                    int speIndex = (selectedSpe >= 0 && selectedSpe < comboBox_Spe_Pro.Items.Count) ? selectedSpe : 0;
                    comboBox_Spe_Pro.SelectedIndex = speIndex;
                }

                if (comboBox_Mic_Pro.Items.Count > 0)
                {
                    int micIndex = (selectedMic >= 0 && selectedMic < comboBox_Mic_Pro.Items.Count) ? selectedMic : 0;
                    comboBox_Mic_Pro.SelectedIndex = micIndex;
                }

                if (comboBox_Mic_Pro.Items.Count == 0)
                {
                    return;
                }

                // The internal-mic test then sets SP_TwoMicFunc. For any other mic it resets the
                // mode radio to StudioEQ or Standard, as the device-change refresh does.
                string str_Pro_MicDev = comboBox_Mic_Pro.Items[comboBox_Mic_Pro.SelectedIndex].ToString();
                if (!string.IsNullOrEmpty(str_Pro_MicDev))
                {
                    string str = MainData.Get_Pro_Mic_Is_Internal(str_Pro_MicDev);
                    if (str.ToLower().Equals("true"))
                    {
                        this.SP_TwoMicFunc.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.SP_TwoMicFunc.Visibility = Visibility.Collapsed;

                        if (CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Sound Tune", "Pro_Mode").Contains("StudioEQ"))
                        {
                            RB_Mic_Pro_StudioEQ.IsChecked = true;
                        }
                        else
                        {
                            RB_Mic_Pro_Standard.IsChecked = true;
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        #region ReLoad_Pro_Desc
        /// <summary>
        /// Sets only the title and the three body text lines for a stored mode and conference
        /// sub-mode, with no image, radio or registry change. StudioEQ and Standard use fixed
        /// resource keys. Conference picks text per sub-mode, with the powered-tips line shown only
        /// on three-mic devices. Any unknown mode gives the Standard text, and any unknown
        /// sub-mode, including empty, gives the SPmode text.
        /// </summary>
        private void ReLoad_Pro_Desc(string str_Mode, string str_RegConference_Mode)
        {
            try
            {
                switch (str_Mode) //重置ModeUI PASTString_Tips_1
                {
                    case "StudioEQ": //工作室
                        tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringStudioEQ") as string;
                        tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTStringStudioEQ_Tips_1") as string;
                        tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Tips_2") as string;
                        tb_Pro_MicTips_Body_3.Text = TryFindResource("PASTStringGeneral_Tips_3") as string;
                        break;
                    case "Conference":
                        switch (str_RegConference_Mode)
                        {
                            case "Front":
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFront") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_Front") as string;
                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Keep UI consistent with two-mic: hide Topaz prompt line.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = string.Empty;
                                break;
                            case "FrontPrecise":
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFrontPrecise") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_FrontPrecise") as string;
                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Keep UI consistent with two-mic: hide Topaz prompt line.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = string.Empty;
                                break;
                            case "FrontLeft":
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFrontLeft") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_FrontLeft") as string;
                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Keep UI consistent with two-mic: hide Topaz prompt line.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = "";//兼容多语言，默认为空
                                break;
                            case "FrontRight":
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFrontRight") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_FrontRight") as string;
                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Keep UI consistent with two-mic: hide Topaz prompt line.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = string.Empty;
                                break;
                            case "FrontRear":
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringFrontRear") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTString_Tips_FrontRear") as string;
                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Keep UI consistent with two-mic: hide Topaz prompt line.
                                    tb_Pro_MicTips_Body_2.Text = string.Empty;
                                }
                                tb_Pro_MicTips_Body_3.Text = "";//兼容多语言，默认为空
                                break;
                            default:
                                tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringSPmode") as string;
                                tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTStringSpeakerPhone_Tips_1") as string;
                                tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringSpeakerPhone_Tips_2") as string;
                                if (isThrMic)
                                {
                                    tb_Pro_MicTips_Body_3.Text = TryFindResource("PASTStringGeneral_Powered_Tips") as string;
                                }
                                else
                                {
                                    // Two-mic keeps this prompt empty.
                                    tb_Pro_MicTips_Body_3.Text = string.Empty;
                                }
                                break;
                        }
                        break;
                    default: //标准麦
                        tb_Pro_MicTips_Title.Text = TryFindResource("PASTStringStandard") as string;
                        tb_Pro_MicTips_Body_1.Text = TryFindResource("PASTStringStandard_Tips_1") as string;
                        tb_Pro_MicTips_Body_2.Text = TryFindResource("PASTStringGeneral_Tips_2") as string;
                        tb_Pro_MicTips_Body_3.Text = TryFindResource("PASTStringGeneral_Tips_3") as string;
                        break;
                }
            }
            catch
            { }
        }
        #endregion
    }
}
