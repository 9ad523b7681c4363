// Stands in for the host's settings library, which the project does not have: a small in-memory
// replacement with only the members that src/HeadsetEffects.cs calls.
using System.Collections.Generic;

namespace NahimicSettingsControlLib
{
    // NS_PF_EQ_1 to NS_PF_EQ_10 must stay consecutive: a band's index is added to NS_PF_EQ_1.
    public enum ENahimicSetting
    {
        NS_GL_RENDER,
        NS_GL_CAPTURE,
        NS_GL_AI_NC_ENABLED,
        NS_GL_AI_NC_MODE,
        NS_GL_AI_VS_ENABLED,
        NS_GL_AI_VS_MODE,
        NS_PF_SV_ENABLED,
        NS_PF_SV_MODE_ID,
        NS_PF_SV_GAIN_DB,
        NS_PF_SV_LOUDNESS,
        NS_PF_SV_TARGET_LOUDNESS,
        NS_PF_SV_TARGET_FREQ,
        NS_PF_SV_CURVE_FREQ1,
        NS_PF_SV_CURVE_FREQ2,
        NS_PF_SV_CURVE_FREQ3,
        NS_PF_SV_CURVE_BAND1_MAX_GAIN,
        NS_PF_SV_CURVE_BAND2_MAX_GAIN,
        NS_PF_SV_CURVE_BAND2_STIFF,
        NS_PF_SV_CURVE_BAND3_MAX_GAIN,
        NS_PF_SV_CURVE_BAND4_MAX_GAIN,
        NS_PF_SV_CURVE_BAND4_STIFF,
        NS_PF_VC_ENABLED,
        NS_PF_VC_GAIN,
        NS_PF_BB_ENABLED,
        NS_PF_BB_GAIN,
        NS_PF_HF_ENABLED,
        NS_PF_HF_GAIN,
        NS_PF_RV_ENABLED,
        NS_PF_RV_TYPE,
        NS_PF_RV_GAIN,
        NS_PF_SURROUND,
        NS_PF_SURROUND_VIRTUALHD_HP,
        NS_PF_SURROUND_VIRTUALHD_SP,
        NS_PF_UH_ENABLED,
        NS_PF_EQ_ENABLED,
        NS_PF_EQ_1,
        NS_PF_EQ_2,
        NS_PF_EQ_3,
        NS_PF_EQ_4,
        NS_PF_EQ_5,
        NS_PF_EQ_6,
        NS_PF_EQ_7,
        NS_PF_EQ_8,
        NS_PF_EQ_9,
        NS_PF_EQ_10,
    }

    public enum ENahimicSettingType { NAHIMIC_SETTING_TYPE_BOOL, NAHIMIC_SETTING_TYPE_LONG, NAHIMIC_SETTING_TYPE_FLOAT };

    public interface INSSetting
    {
        void GetType( ref ENahimicSettingType type );
        void GetBoolSetting( ref bool value );
        void SetBoolSetting( bool value );
        void GetLongSetting( ref int value );
        void SetLongSetting( int value );
        void GetFloatSetting( ref float value );
        void SetFloatSetting( float value );
    }

    public interface INSStore
    {
        void OpenSetting( ENahimicSetting setting, ref INSSetting nsSetting );
    }

    public interface INSProfile
    {
        void GetName( ref string name );
        void OpenStore( ref INSStore store );
    }

    // one setting of one fixed type, starting at false / 0 / 0.0
    public class NSSetting : INSSetting
    {
        private readonly ENahimicSettingType m_type;
        private bool m_bool;
        private int m_long;
        private float m_float;

        public NSSetting( ENahimicSettingType type )
        {
            m_type = type;
        }

        public void GetType( ref ENahimicSettingType type ) { type = m_type; }
        public void GetBoolSetting( ref bool value ) { value = m_bool; }
        public void SetBoolSetting( bool value ) { m_bool = value; }
        public void GetLongSetting( ref int value ) { value = m_long; }
        public void SetLongSetting( int value ) { m_long = value; }
        public void GetFloatSetting( ref float value ) { value = m_float; }
        public void SetFloatSetting( float value ) { m_float = value; }
    }

    // a store keeps each setting it has opened, so what is written stays
    public class NSStore : INSStore
    {
        private readonly Dictionary<ENahimicSetting, INSSetting> m_settings = new Dictionary<ENahimicSetting, INSSetting>();

        public void OpenSetting( ENahimicSetting setting, ref INSSetting nsSetting )
        {
            if (!m_settings.TryGetValue( setting, out nsSetting ))
            {
                nsSetting = new NSSetting( TypeOf( setting ) );
                m_settings.Add( setting, nsSetting );
            }
        }

        private static ENahimicSettingType TypeOf( ENahimicSetting setting )
        {
            string name = setting.ToString();
            if (setting == ENahimicSetting.NS_GL_RENDER || setting == ENahimicSetting.NS_GL_CAPTURE
                || name.EndsWith( "_ENABLED" ) || name.StartsWith( "NS_PF_SURROUND" ))
                return ENahimicSettingType.NAHIMIC_SETTING_TYPE_BOOL;
            if (setting == ENahimicSetting.NS_PF_SV_MODE_ID || setting == ENahimicSetting.NS_PF_RV_TYPE)
                return ENahimicSettingType.NAHIMIC_SETTING_TYPE_LONG;
            return ENahimicSettingType.NAHIMIC_SETTING_TYPE_FLOAT;
        }
    }

    public class NSProfile : INSProfile
    {
        private readonly string m_name;
        private readonly INSStore m_store = new NSStore();

        public NSProfile( string name )
        {
            m_name = name;
        }

        public void GetName( ref string name ) { name = m_name; }
        public void OpenStore( ref INSStore store ) { store = m_store; }
    }

    // the settings object: its profiles, the global (active) profile and the store shared by all profiles
    public class NSSettings
    {
        private readonly List<INSProfile> m_profiles = new List<INSProfile>();
        private readonly INSStore m_store = new NSStore();
        private INSProfile m_globalProfile;

        // whether the host applies the global profile
        public bool UseGlobalProfile { get; private set; }

        public void GetProfileCount( ref int count ) { count = m_profiles.Count; }
        public void GetProfile( int index, ref INSProfile profile ) { profile = m_profiles[index]; }

        public void AddProfile( string name, ref INSProfile profile )
        {
            profile = new NSProfile( name );
            m_profiles.Add( profile );
        }

        public void GetGlobalProfile( ref INSProfile profile ) { profile = m_globalProfile; }
        public void SetGlobalProfile( INSProfile profile ) { m_globalProfile = profile; }
        public void SetUseGlobalProfile( bool use ) { UseGlobalProfile = use; }
        public void OpenStore( ref INSStore store ) { store = m_store; }
    }
}
