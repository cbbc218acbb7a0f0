// Stand-in for the host program's shared library CS_CommonAPI: the plug-in interface and the
// types the host hands to a plug-in. Only what the Sound Tune plug-in calls is here.
using System.Windows.Controls;

namespace CS_CommonAPI
{
    /// <summary>
    /// The host's route to another of its components by name; the reply is that component's answer.
    /// </summary>
    public delegate byte[] CommandHandler(string ComponentName, byte[] Command);

    /// <summary>
    /// What the host tells a UI plug-in about the display: languages, UI platform and data folder.
    /// </summary>
    public struct Struct_PlatformInfo
    {
        public uint DisplayLCID;
        public uint OS_LCID;
        public uint UI_Platform;
        public string Path_Data;
    }

    /// <summary>
    /// Type of a package definition entry; the host's values are not named here.
    /// </summary>
    public enum Enum_DefineTypeID
    {
    }

    /// <summary>
    /// A UI plug-in as the host loads it.
    /// </summary>
    public interface IPlugin_UI
    {
        void ComponentID(int ID);
        string ComponentName();
        string[] FeatureName();
        string[] DisplayName();
        int MainEntry();
        void MapToContent(string DisplayName, Grid Grid_Content);
        void Release();
        void Transfer_StructData(Struct_PlatformInfo PlatformInfo);
        byte[] Transfer_Command(byte[] SourceData);
        void Transfer_ToUI(CommandHandler FeedBackHandler);
        string Transfer_MultiLang(string ResourceName);
    }
}

namespace CS_CommonAPI.Enum
{
    /// <summary>
    /// The host's UI platforms.
    /// </summary>
    public enum EN_Platform
    {
        GAMING = 1,
        CREATIONCENTER = 2,
        LifeStyle_Dark = 3,
        LifeStyle_Light = 4
    }
}
