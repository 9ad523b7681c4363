/*
 * Exposes headset audio effects (smart volume, voice clarity, bass and treble boost, reverb,
 * surround, upmix, equalizer, noise reduction and volume stabilizer) as typed get/set calls over
 * the shared settings object NahimicSettingsControl.s_NahimicSettings. Each public accessor names
 * one ENahimicSetting and calls a scaled helper. That helper opens either the global store or the
 * store of the current global profile. For settings listed in SettingTraits it converts between a
 * 0–100 scale and the stored range, then reads or writes through a type-checked bool/int/float
 * dispatcher. Profile-scoped settings follow whichever profile is global, so SetActiveProfile
 * changes which store later profile-scoped calls touch. A missing profile, store or setting makes
 * reads fall back to default(T) and writes do nothing, while a stored type that differs from the
 * requested one throws ArgumentException.
 */
using NahimicSettingsControlLib;
using NahimicSettingsWPFControls;
using System;
using System.Collections.Generic;

namespace NahimicAPI
{

    /// <summary>
    /// GetSmartVolumeLoudness and SetSmartVolumeLoudness tie EXTREME, BALANCED and SOFT to the
    /// stored loudness values -9, -18 and -27.
    /// </summary>
    public enum SmartVolumeLoudness { EXTREME, BALANCED, SOFT };
    /// <summary>
    /// The member's integer value is what is stored in NS_PF_RV_TYPE, so STUDIO is 0 and STADIUM is
    /// 5; reordering members changes which filter a stored number means.
    /// </summary>
    public enum ReverbFilter { STUDIO, THEATER, LIVE, CAVE, CHURCH, STADIUM };
    /// <summary>
    /// Order matters: GetSettingFromBand adds each member's integer value to NS_PF_EQ_1, so EQ31Hz
    /// maps to NS_PF_EQ_1 and EQ16kHz to NS_PF_EQ_1 + 9.
    /// </summary>
    public enum EqualizerBands { EQ31Hz, EQ62Hz, EQ125Hz, EQ250Hz, EQ500Hz, EQ1kHz, EQ2kHz, EQ4kHz, EQ8kHz, EQ16kHz };
    public enum BassManagementChannel { Center, Front, Side, Rear };
    /// <summary>
    /// Each member is matched to a stored profile by name in GetProfileName; Music uses the name
    /// "Default".
    /// </summary>
    public enum ProfileType { Music, Movie, Gaming, Communications };

    /// <summary>
    /// Holds no instance state; every call goes straight to the static s_NahimicSettings object, so
    /// separate instances see and change the same settings.
    /// </summary>
    public class HeadsetEffects : IHeadsetEffects
    {
        /// <summary>
        /// Render and capture switches live in the global store, not in a profile, so they stay the
        /// same when the active profile changes.
        /// </summary>
        public bool GetRenderState()
        {
            return GetScaledGlobalSettingValue<bool>( ENahimicSetting.NS_GL_RENDER );
        }

        public void SetRenderState( bool state )
        {
            SetScaledGlobalSettingValue( ENahimicSetting.NS_GL_RENDER, state );
        }

        public bool GetCaptureState()
        {
            return GetScaledGlobalSettingValue<bool>( ENahimicSetting.NS_GL_CAPTURE );
        }

        public void SetCaptureState( bool state )
        {
            SetScaledGlobalSettingValue( ENahimicSetting.NS_GL_CAPTURE, state );
        }

        public bool GetSmartVolumeState()
        {
            // Returns false when there is no global profile or the setting cannot be opened, since
            // the helper then keeps default(bool).
            return GetScaledSettingValue<bool>( ENahimicSetting.NS_PF_SV_ENABLED );
        }

        /// <summary>
        /// Writes the mode and the fixed curve values before the enable flag on every call, whether
        /// enabling or disabling; none of these are in SettingTraits, so they are stored exactly as
        /// given. Each literal's type must match the stored type (2 as int for a LONG setting, the
        /// rest as float), otherwise SetSettingValue throws ArgumentException and the writes
        /// already made stay in place.
        /// </summary>
        public void SetSmartVolumeState( bool state )
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_MODE_ID, 2 ); // sets preset to Advanced
            // advanced settings
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_TARGET_FREQ, 200.0f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_FREQ1, 20000.0f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_FREQ2, 21000.0f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_FREQ3, 22000.0f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_BAND1_MAX_GAIN, -36.0f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_BAND2_MAX_GAIN, 0.0f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_BAND2_STIFF, 0.15f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_BAND3_MAX_GAIN, -36.0f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_BAND4_MAX_GAIN, 0.0f ); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_CURVE_BAND4_STIFF, 0.05f); // fixed nahimic's value
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_ENABLED, state );
        }

        public SmartVolumeLoudness GetSmartVolumeLoudness()
        {
            // Loudness is not in SettingTraits, so this is the raw stored value, compared exactly
            // against the three values SetSmartVolumeLoudness writes.
            float loudness = GetScaledSettingValue<float>( ENahimicSetting.NS_PF_SV_LOUDNESS );

            if (loudness == -9)
                return SmartVolumeLoudness.EXTREME;
            else if (loudness == -18)
                return SmartVolumeLoudness.BALANCED;
            else if (loudness == -27)
                return SmartVolumeLoudness.SOFT;
            else
            {
                // Any other value, including 0 when the setting cannot be opened, is overwritten
                // with the EXTREME pair so the store matches what is returned; reading can
                // therefore change settings.
                SetScaledSettingValue( ENahimicSetting.NS_PF_SV_LOUDNESS, -9.0f );
                SetScaledSettingValue( ENahimicSetting.NS_PF_SV_TARGET_LOUDNESS, -9.0f );

                return SmartVolumeLoudness.EXTREME;
            }
        }

        /// <summary>
        /// Writes the same value to both the loudness and the target loudness setting; only the
        /// first is read back by GetSmartVolumeLoudness. A value outside the three members writes
        /// nothing.
        /// </summary>
        public void SetSmartVolumeLoudness( SmartVolumeLoudness smartLoudness )
        {
            if (smartLoudness == SmartVolumeLoudness.EXTREME)
            {
                SetScaledSettingValue( ENahimicSetting.NS_PF_SV_LOUDNESS, -9.0f );
                SetScaledSettingValue( ENahimicSetting.NS_PF_SV_TARGET_LOUDNESS, -9.0f );
            }
            else if(smartLoudness == SmartVolumeLoudness.BALANCED)
            {
                SetScaledSettingValue( ENahimicSetting.NS_PF_SV_LOUDNESS, -18.0f );
                SetScaledSettingValue( ENahimicSetting.NS_PF_SV_TARGET_LOUDNESS, -18.0f );
            }
            else if (smartLoudness == SmartVolumeLoudness.SOFT)
            {
                SetScaledSettingValue( ENahimicSetting.NS_PF_SV_LOUDNESS, -27.0f );
                SetScaledSettingValue( ENahimicSetting.NS_PF_SV_TARGET_LOUDNESS, -27.0f );
            }
        }

        public float GetSmartVolumeGain()
        {
            // SettingTraits gives this setting a stored range of [0, 1], so a stored 0.25 reads as
            // 25.
            return GetScaledSettingValue<float>( ENahimicSetting.NS_PF_SV_GAIN_DB );
        }

        public void SetSmartVolumeGain( float gain )
        {
            // Clamped to [0, 100] before scaling, so 50 is stored as 0.5 and 150 is stored as 1.
            float clampedGain = Math.Max( 0.0f, Math.Min( 100.0f, gain ) );
            SetScaledSettingValue( ENahimicSetting.NS_PF_SV_GAIN_DB, clampedGain );
        }

        public bool GetVoiceClarityState()
        {
            return GetScaledSettingValue<bool>( ENahimicSetting.NS_PF_VC_ENABLED );
        }

        public void SetVoiceClarityState( bool state )
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_VC_ENABLED, state );
        }

        public float GetVoiceClarityGain()
        {
            // Stored gain range is [0, 12], so a stored 6 reads as 50 and a stored 12 as 100.
            return GetScaledSettingValue<float>( ENahimicSetting.NS_PF_VC_GAIN );
        }

        public void SetVoiceClarityGain( float gain )
        {
            // Out-of-range input is clamped first; 75 becomes 0.25*0 + 0.75*12 = 9 in the store.
            float clampedGain = Math.Max( 0.0f, Math.Min( 100.0f, gain ) );
            SetScaledSettingValue( ENahimicSetting.NS_PF_VC_GAIN, clampedGain );
        }

        public bool GetBassBoostState()
        {
            return GetScaledSettingValue<bool>( ENahimicSetting.NS_PF_BB_ENABLED );
        }

        public void SetBassBoostState( bool state)
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_BB_ENABLED, state );
        }

        public float GetBassBoostGain()
        {
            return GetScaledSettingValue<float>( ENahimicSetting.NS_PF_BB_GAIN );
        }

        public void SetBassBoostGain(float gain)
        {
            // Same [0, 12] stored range as voice clarity; 25 is stored as 3.
            float clampedGain = Math.Max( 0.0f, Math.Min( 100.0f, gain ) );
            SetScaledSettingValue( ENahimicSetting.NS_PF_BB_GAIN, clampedGain );
        }

        public bool GetTrebleBoostState()
        {
            return GetScaledSettingValue<bool>( ENahimicSetting.NS_PF_HF_ENABLED );
        }

        public void SetTrebleBoostState( bool state )
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_HF_ENABLED, state );
        }

        public float GetTrebleBoostGain()
        {
            return GetScaledSettingValue<float>( ENahimicSetting.NS_PF_HF_GAIN );
        }

        public void SetTrebleBoostGain( float gain )
        {
            // NS_PF_HF_GAIN is also stored in [0, 12]; -5 clamps to 0 and is stored as 0.
            float clampedGain = Math.Max( 0.0f, Math.Min( 100.0f, gain ) );
            SetScaledSettingValue( ENahimicSetting.NS_PF_HF_GAIN, clampedGain );
        }

        public bool GetReverbState()
        {
            return GetScaledSettingValue<bool>( ENahimicSetting.NS_PF_RV_ENABLED );
        }

        /// <summary>
        /// Rewrites the whole reverb group in order: enable flag, then the current filter and gain
        /// read back from the profile. The gain comes from GetReverbGain on the 0–100 scale and
        /// SetScaledSettingValue maps it back, so a stored -6 reads as 25 and is written again as
        /// -6.
        /// </summary>
        public void SetReverbState( bool state )
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_ENABLED, state );
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_TYPE, ( int )GetReverbFilter() );
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_GAIN, GetReverbGain() );
        }

        public ReverbFilter GetReverbFilter()
        {
            // The stored setting must be a LONG because it is read as int; an integer outside 0–5
            // still casts to ReverbFilter without error and yields an unnamed value.
            return ( ReverbFilter )GetScaledSettingValue<int>( ENahimicSetting.NS_PF_RV_TYPE );
        }

        /// <summary>
        /// Like SetReverbState, writes enabled, type and gain together in that order, with enabled
        /// and gain reread from the active profile so only the filter changes.
        /// </summary>
        public void SetReverbFilter(ReverbFilter reverbFilter)
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_ENABLED, GetReverbState() );
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_TYPE, ( int )reverbFilter );
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_GAIN, GetReverbGain() );
        }

        public float GetReverbGain()
        {
            // Stored range is [-12, 12], so a stored 0 reads as 50; if the setting cannot be
            // opened, the default 0 is still scaled and also reads as 50.
            return GetScaledSettingValue<float>( ENahimicSetting.NS_PF_RV_GAIN );
        }

        public void SetReverbGain( float gain )
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_ENABLED, GetReverbState() );
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_TYPE, ( int )GetReverbFilter() );
            // Clamped input is mapped into [-12, 12]: 25 gives 0.75*-12 + 0.25*12 = -6, and 100
            // gives 12.
            float clampedGain = Math.Max( 0.0f, Math.Min( 100.0f, gain ) );
            SetScaledSettingValue( ENahimicSetting.NS_PF_RV_GAIN, clampedGain );
        }

        public bool GetSurroundState()
        {
            return GetScaledSettingValue<bool>( ENahimicSetting.NS_PF_SURROUND );
        }

        /// <summary>
        /// One switch drives three profile settings, NS_PF_SURROUND and both
        /// NS_PF_SURROUND_VIRTUALHD_HP and _SP, always set to the same value; the getter reads only
        /// the first.
        /// </summary>
        public void SetSurroundState( bool state )
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_SURROUND, state );
            SetScaledSettingValue( ENahimicSetting.NS_PF_SURROUND_VIRTUALHD_HP, state );
            SetScaledSettingValue( ENahimicSetting.NS_PF_SURROUND_VIRTUALHD_SP, state );
        }


        public bool GetUpmixState()
        {
            return GetScaledSettingValue<bool>( ENahimicSetting.NS_PF_UH_ENABLED );
        }

        public void SetUpmixState( bool state )
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_UH_ENABLED, state );
        }

        /// <summary>
        /// Noise reduction and volume stabilizer live in the global store, so SetActiveProfile does
        /// not affect them.
        /// </summary>
        public bool GetNoiseReductionState()
        {
            return GetScaledGlobalSettingValue<bool>( ENahimicSetting.NS_GL_AI_NC_ENABLED );
        }

        public void SetNoiseReductionState( bool state )
        {
            SetScaledGlobalSettingValue( ENahimicSetting.NS_GL_AI_NC_ENABLED, state );
        }

        public float GetNoiseReductionLevel()
        {
            // NS_GL_AI_NC_MODE is stored in [0, 1]; a stored 0.8 reads as 80.
            return GetScaledGlobalSettingValue<float>( ENahimicSetting.NS_GL_AI_NC_MODE );
        }

        public void SetNoiseReductionLevel( float level )
        {
            // Input is clamped to [0, 100] first, then 50 is stored as 0.5.
            float clampedLevel = Math.Max( 0.0f, Math.Min( 100.0f, level ) );
            SetScaledGlobalSettingValue( ENahimicSetting.NS_GL_AI_NC_MODE, clampedLevel );
        }

        public bool GetVolumeStabilizerState()
        {
            return GetScaledGlobalSettingValue<bool>( ENahimicSetting.NS_GL_AI_VS_ENABLED );
        }

        public void SetVolumeStabilizerState( bool state )
        {
            SetScaledGlobalSettingValue( ENahimicSetting.NS_GL_AI_VS_ENABLED, state );
        }

        public float GetVolumeStabilizerLevel()
        {
            // Same [0, 1] stored range as the noise reduction level, so a stored 0.5 reads as 50.
            return GetScaledGlobalSettingValue<float>( ENahimicSetting.NS_GL_AI_VS_MODE );
        }

        public void SetVolumeStabilizerLevel( float level )
        {
            float clampedLevel = Math.Max( 0.0f, Math.Min( 100.0f, level ) );
            SetScaledGlobalSettingValue( ENahimicSetting.NS_GL_AI_VS_MODE, clampedLevel );
        }

        public bool GetEqualizerState()
        {
            return GetScaledSettingValue<bool>( ENahimicSetting.NS_PF_EQ_ENABLED );
        }

        public void SetEqualizerState( bool state )
        {
            SetScaledSettingValue( ENahimicSetting.NS_PF_EQ_ENABLED, state );
        }

        /// <summary>
        /// Returns one entry for each of the ten bands, in enum order. Band settings are not in
        /// SettingTraits, so values are raw stored gains, not 0–100, and each band must be stored
        /// as FLOAT or GetSettingValue throws.
        /// </summary>
        public Dictionary<EqualizerBands, float> GetEqualizerBandGains()
        {
            Dictionary<EqualizerBands, float> bandGains = new Dictionary<EqualizerBands, float>();

            foreach (EqualizerBands band in Enum.GetValues( typeof( EqualizerBands ) ))
            {
                bandGains.Add( band, GetScaledSettingValue<float>( this.GetSettingFromBand( band ) ) );
            }

            return bandGains;
        }

        public void SetEqualizerBandGains(Dictionary<EqualizerBands,float> gains)
        {
            // Only bands present in the dictionary are written; an empty dictionary changes
            // nothing and a null one throws when enumerated.
            foreach (KeyValuePair<EqualizerBands,float> bandGain in gains)
            {
                // Unlike the other gains, these are clamped directly in stored units to [-12, 12]
                // because no scaling applies; 15 is written as 12 and -20 as -12.
                float clampedGain = Math.Max( -12.0f, Math.Min( 12.0f, bandGain.Value ) );
                SetScaledSettingValue( this.GetSettingFromBand( bandGain.Key ), clampedGain );
            }
        }

        /// <summary>
        /// Finds the profile by name, adding it if absent, makes it the global profile and then
        /// turns global-profile use on. From then on, every profile-scoped getter and setter in
        /// this class reads and writes that profile's store.
        /// </summary>
        public void SetActiveProfile( ProfileType profileType )
        {
            INSProfile profile = GetProfile( profileType );
            // Null when the enum value has no name, such as a cast integer outside the four
            // members, or when adding the profile yields none; then nothing changes.
            if (profile != null)
            {
                NahimicSettingsControl.s_NahimicSettings.SetGlobalProfile( profile );
                NahimicSettingsControl.s_NahimicSettings.SetUseGlobalProfile( true );
            }
        }

        public ProfileType GetActiveProfile()
        {
            // Falls back to Music when no global profile is set.
            ProfileType type = ProfileType.Music;

            INSProfile profile = null;
            // Reads the same global profile that SetActiveProfile sets and that
            // GetActiveProfileSetting opens.
            NahimicSettingsControl.s_NahimicSettings.GetGlobalProfile( ref profile );

            if (profile != null)
            {
                string profileName = string.Empty;
                profile.GetName( ref profileName );
                // A profile named "Default", or any name not in the mapping, reads as Music.
                type = this.GetProfileTypeFromName( profileName );
            }
            return type;
        }

        #region PrivateMethods

        /// <summary>
        /// Inverse of GetProfileTypeFromName for the four members; any other value gives
        /// string.Empty, which GetProfile treats as no profile.
        /// </summary>
        private string GetProfileName(ProfileType type)
        {
            string name = string.Empty;
            switch(type)
            {
                case ProfileType.Music:           name = "Default"; break;
                case ProfileType.Movie:           name = "Movie"; break;
                case ProfileType.Gaming:          name = "Gaming"; break;
                case ProfileType.Communications:  name = "Communications"; break;
            }
            return name;
        }

        private ProfileType GetProfileTypeFromName(string name)
        {
            ProfileType type = ProfileType.Music;
            switch(name)
            {
                case "Movie":           type = ProfileType.Movie; break;
                case "Gaming":          type = ProfileType.Gaming; break;
                case "Communications":  type = ProfileType.Communications; break;
                default:                type = ProfileType.Music; break;
            }
            return type;
        }

        /// <summary>
        /// Linear search over all profiles by exact, case-sensitive name; when none matches, a new
        /// profile with that name is added and returned.
        /// </summary>
        private INSProfile GetProfile(ProfileType type)
        {
            INSProfile profileResult = null;
            string name = this.GetProfileName( type );
            if (name != string.Empty)
            {
                int profileCount = 0;
                NahimicSettingsControl.s_NahimicSettings.GetProfileCount( ref profileCount );

                INSProfile profile = null;
                for (int i = 0; i < profileCount; ++i)
                {
                    NahimicSettingsControl.s_NahimicSettings.GetProfile( i, ref profile );

                    string profileName = string.Empty;
                    profile.GetName( ref profileName );

                    // The first profile with a matching name wins if several share it.
                    if (profileName == name)
                    {
                        profileResult = profile;
                        break;
                    }
                }

                if (profileResult == null)
                {
                    NahimicSettingsControl.s_NahimicSettings.AddProfile( name, ref profileResult );
                }
            }
            return profileResult;
        }

        private ENahimicSetting GetSettingFromBand(EqualizerBands band)
        {
            // Relies on the ten equalizer settings having consecutive values starting at
            // NS_PF_EQ_1; EQ1kHz (5) maps to NS_PF_EQ_1 + 5.
            return ENahimicSetting.NS_PF_EQ_1 + ( int )band;
        }

        /// <summary>
        /// Opens the setting inside whichever profile is currently global, not a profile chosen by
        /// ProfileType. Returns null when there is no global profile, its store cannot be opened,
        /// or OpenSetting leaves the reference unset.
        /// </summary>
        private INSSetting GetActiveProfileSetting( ENahimicSetting setting )
        {
            INSSetting nsSetting = null;

            INSProfile profile = null;
            NahimicSettingsControl.s_NahimicSettings.GetGlobalProfile( ref profile );

            INSStore profileStore = null;
            if (profile != null)
            {
                profile.OpenStore( ref profileStore);
                if (profileStore != null)
                {
                    profileStore.OpenSetting( setting, ref nsSetting );
                }
            }
            return nsSetting;
        }

        /// <summary>
        /// Global-store counterpart of GetActiveProfileSetting; returns null if the store cannot be
        /// opened or the setting is not set.
        /// </summary>
        private INSSetting GetGlobalSetting( ENahimicSetting setting )
        {
            INSSetting nsSetting = null;

            INSStore globalStore = null;
            NahimicSettingsControl.s_NahimicSettings.OpenStore( ref globalStore);
            if (globalStore != null)
            {
                globalStore.OpenSetting( setting, ref nsSetting );
            }

            return nsSetting;
        }

        /// <summary>
        /// Reads the profile setting as T and, for settings listed in SettingTraits, converts it
        /// from the stored range to [0, 100]. When the setting cannot be opened, default(T) is
        /// still scaled, so a listed setting may read as nonzero, such as 50 for reverb gain.
        /// </summary>
        private T GetScaledSettingValue<T>( ENahimicSetting setting )
        {
            T value = default( T );
            INSSetting nsSetting = GetActiveProfileSetting( setting );

            if (nsSetting != null)
            {
                value = GetSettingValue<T>( nsSetting );
            }

            Tuple<float,float,float> settingTraits;
            // Only listed settings are rescaled; for the others the raw value read above is
            // returned unchanged.
            if (SettingTraits.TryGetValue( setting, out settingTraits ))
            {
                // scale the setting from range [min, max] to [0, 100].
                float floatValue = ( float )Convert.ChangeType( value, typeof( float ) );
                // Item2 is the stored low and Item3 the stored high; a stored 3 in [0, 12] gives
                // 0.25.
                float scaled = ( floatValue - settingTraits.Item2 ) / ( settingTraits.Item3 - settingTraits.Item2 ); // map from [min, max] to [0, 1]
                scaled *= 100.0f; // rescale from [0, 1] to [0, 100]
                // Stored values outside the range are clamped, so 14 in [0, 12] reads as 100.
                scaled = Math.Max( 0.0f, Math.Min( 100.0f, scaled ) );
                value = ( T )Convert.ChangeType( scaled, typeof( T ) );
            }

            return value;
        }

        /// <summary>
        /// Same conversion as GetScaledSettingValue, but against the global store.
        /// </summary>
        private T GetScaledGlobalSettingValue<T>( ENahimicSetting setting )
        {
            T value = default( T );
            INSSetting nsSetting = GetGlobalSetting( setting );

            if (nsSetting != null)
            {
                value = GetSettingValue<T>( nsSetting );
            }

            Tuple<float,float,float> settingTraits;
            if (SettingTraits.TryGetValue( setting, out settingTraits ))
            {
                // scale the setting from range [min, max] to [0, 100].
                float floatValue = ( float )Convert.ChangeType( value, typeof( float ) );
                float scaled = ( floatValue - settingTraits.Item2 ) / ( settingTraits.Item3 - settingTraits.Item2 ); // map from [min, max] to [0, 1]
                scaled *= 100.0f; // rescale from [0, 1] to [0, 100]
                scaled = Math.Max( 0.0f, Math.Min( 100.0f, scaled ) );
                value = ( T )Convert.ChangeType( scaled, typeof( T ) );
            }

            return value;
        }

        // the value is expected to be scaled in the range [0, 100]
        private void SetScaledSettingValue<T>( ENahimicSetting setting, T scaledValue )
        {
            // Settings absent from SettingTraits, such as the equalizer bands and smart volume
            // curve values, are written unchanged. This method does not clamp, so public setters
            // clamp before calling it.
            T value = scaledValue;
            Tuple<float,float,float> settingTraits;
            if (SettingTraits.TryGetValue( setting, out settingTraits ))
            {
                float floatValue = ( float )Convert.ChangeType( scaledValue, typeof( float ) );
                floatValue /= 100.0f; // range rescaled to [0, 1]
                // Linear interpolation between low and high: 0.5 in [-12, 12] gives 0.5*-12 +
                // 0.5*12 = 0.
                float unscaled = ( 1.0f - floatValue ) * settingTraits.Item2 + floatValue * settingTraits.Item3;
                value = ( T )Convert.ChangeType( unscaled, typeof( T ) );
            }

            INSSetting nsSetting = GetActiveProfileSetting( setting );
            // If the setting cannot be opened, the write is dropped without an error.
            if (nsSetting != null)
            {
                this.SetSettingValue( nsSetting, value );
            }
        }

        // the value is expected to be scaled in the range [0, 100]
        private void SetScaledGlobalSettingValue<T>( ENahimicSetting setting, T scaledValue )
        {
            T value = scaledValue;
            Tuple<float,float,float> settingTraits;
            if (SettingTraits.TryGetValue( setting, out settingTraits ))
            {
                float floatValue = ( float )Convert.ChangeType( scaledValue, typeof( float ) );
                floatValue /= 100.0f; // range rescaled to [0, 1]
                float unscaled = ( 1.0f - floatValue ) * settingTraits.Item2 + floatValue * settingTraits.Item3;
                value = ( T )Convert.ChangeType( unscaled, typeof( T ) );
            }

            // Writes into the global store, so the value applies whatever profile is active.
            INSSetting nsSetting = GetGlobalSetting( setting );
            if (nsSetting != null)
            {
                this.SetSettingValue( nsSetting, value );
            }
        }

        /// <summary>
        /// Asks the setting for its stored type and reads it only when T matches: BOOL needs bool,
        /// LONG needs int, FLOAT needs float. Any mismatch or other stored type throws
        /// ArgumentException instead of converting.
        /// </summary>
        private T GetSettingValue<T>( INSSetting nsSetting )
        {
            ENahimicSettingType settingType = default( ENahimicSettingType );
            nsSetting.GetType( ref settingType );
            switch (settingType)
            {
                case ENahimicSettingType.NAHIMIC_SETTING_TYPE_BOOL:
                {
                    if (typeof( T ) == typeof( bool ))
                    {
                        bool boolValue = false;
                        nsSetting.GetBoolSetting( ref boolValue );
                        return ( T )Convert.ChangeType( boolValue, typeof( T ) );
                    }
                    else
                    {
                        throw new ArgumentException( $"Unsupported serialization from type {typeof( T ).ToString()} to type {settingType.ToString()}" );
                    }
                }
                case ENahimicSettingType.NAHIMIC_SETTING_TYPE_LONG:
                {
                    if (typeof( T ) == typeof( int ))
                    {
                        int longValue = 0;
                        nsSetting.GetLongSetting( ref longValue );
                        return ( T )Convert.ChangeType( longValue, typeof( T ) );
                    }
                    else
                    {
                        throw new ArgumentException( $"Unsupported serialization from type {typeof( T ).ToString()} to type {settingType.ToString()}" );
                    }
                }
                case ENahimicSettingType.NAHIMIC_SETTING_TYPE_FLOAT:
                {
                    if (typeof( T ) == typeof( float ))
                    {
                        float floatValue = 0.0f;
                        nsSetting.GetFloatSetting( ref floatValue );
                        return ( T )Convert.ChangeType( floatValue, typeof( T ) );
                    }
                    else
                    {
                        throw new ArgumentException( $"Unsupported serialization from type {typeof( T ).ToString()} to type {settingType.ToString()}" );
                    }
                }
                default:
                {
                        throw new ArgumentException( $"Unsupported serialization for type {settingType.ToString()}" );
                }
            }
        }

        /// <summary>
        /// Mirror of GetSettingValue: the value is written only when T matches the stored type, so
        /// callers must pass literals of the right type, such as 200.0f rather than 200 for a float
        /// setting.
        /// </summary>
        private void SetSettingValue<T>( INSSetting nsSetting, T value )
        {
            ENahimicSettingType settingType = default( ENahimicSettingType );
            nsSetting.GetType( ref settingType );
            switch (settingType)
            {
                case ENahimicSettingType.NAHIMIC_SETTING_TYPE_BOOL:
                {
                    if (typeof( T ) == typeof( bool ))
                    {
                        bool boolValue = ( bool )Convert.ChangeType( value, typeof( bool ) );
                        nsSetting.SetBoolSetting( boolValue );
                    }
                    else
                    {
                        throw new ArgumentException( $"Unsupported set from type {typeof( T ).ToString()} to type {settingType.ToString()}" );
                    }
                    break;
                }
                case ENahimicSettingType.NAHIMIC_SETTING_TYPE_LONG:
                {
                    if (typeof( T ) == typeof( int ))
                    {
                        int longValue = ( int )Convert.ChangeType( value, typeof( int ) );
                        nsSetting.SetLongSetting( longValue );
                    }
                    else
                    {
                        throw new ArgumentException( $"Unsupported set from type {typeof( T ).ToString()} to type {settingType.ToString()}" );
                    }
                    break;
                }
                case ENahimicSettingType.NAHIMIC_SETTING_TYPE_FLOAT:
                {
                    if (typeof( T ) == typeof( float ))
                    {
                        float floatValue = ( float )Convert.ChangeType( value, typeof( float ) );
                        nsSetting.SetFloatSetting( floatValue );
                    }
                    else
                    {
                        throw new ArgumentException( $"Unsupported set from type {typeof( T ).ToString()} to type {settingType.ToString()}" );
                    }
                    break;
                }
                default:
                {
                    throw new ArgumentException( $"Unsupported serialization for Nahimic type {settingType.ToString()}" );
                }
            }
        }

        // each effect setting is scaled to be in range [0, 100], and rescaled using the low which matches the value 0, and high matches 100.
        // e.g. System.Tuple.Create( 0.0f, -12.0f, 12.0f ) means:
        //  setting value in [-12, 12], scaled to [0, 100]
        //  value -12 means 0, and 12 means 100
        //  value 0 corresponds to 50
        //  value 10 corresponds to 92 = ( 10 + 12 ) / ( 12 + 12 ) * 100
        private static readonly IDictionary<ENahimicSetting, Tuple<float, float, float>> SettingTraits
            = new Dictionary<ENahimicSetting, Tuple<float, float, float>>
            {
                { ENahimicSetting.NS_PF_SV_GAIN_DB, Tuple.Create( 0.0f, 0.0f, 1.0f ) },
                { ENahimicSetting.NS_PF_VC_GAIN, Tuple.Create( 0.0f, 0.0f, 12.0f ) },
                { ENahimicSetting.NS_PF_BB_GAIN, Tuple.Create( 0.0f, 0.0f, 12.0f ) },
                { ENahimicSetting.NS_PF_HF_GAIN, Tuple.Create( 0.0f, 0.0f, 12.0f ) },
                { ENahimicSetting.NS_PF_RV_GAIN, Tuple.Create( 0.0f, -12.0f, 12.0f ) },
                { ENahimicSetting.NS_GL_AI_NC_MODE, Tuple.Create( 0.8f, 0.0f, 1.0f ) },
                { ENahimicSetting.NS_GL_AI_VS_MODE, Tuple.Create( 0.5f, 0.0f, 1.0f ) },
            };

        #endregion
    }
}
