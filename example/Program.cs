using CS_CommonAPI;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Example
{
    /// <summary>
    /// Does the host program's part, in the order the plug-in expects, and no more.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The plug-in merges its dictionaries into Application.Current.Resources.
            Application tmp_Application = new Application();

            UC_Sound_Tune.PluginClass tmp_Plugin = new UC_Sound_Tune.PluginClass();
            tmp_Plugin.ComponentID(1);
            // The host's route to its other components; the example has none to answer.
            tmp_Plugin.Transfer_ToUI((In_Component, In_Command) => new byte[0]);

            Struct_PlatformInfo tmp_PlatformInfo = new Struct_PlatformInfo();
            tmp_PlatformInfo.DisplayLCID = 1033;
            tmp_PlatformInfo.OS_LCID = 1033;
            tmp_PlatformInfo.UI_Platform = 1;
            tmp_PlatformInfo.Path_Data = Path.Combine(AppContext.BaseDirectory, "Data");
            tmp_Plugin.Transfer_StructData(tmp_PlatformInfo);

            tmp_Plugin.MainEntry();
            Grid tmp_Grid = new Grid();
            tmp_Plugin.MapToContent(tmp_Plugin.DisplayName()[0], tmp_Grid);

            Window tmp_Window = new Window();
            tmp_Window.Title = tmp_Plugin.DisplayName()[0];
            tmp_Window.Content = tmp_Grid;
            tmp_Window.Closed += (sender, e) => tmp_Plugin.Release();
            tmp_Application.Run(tmp_Window);
        }
    }
}
