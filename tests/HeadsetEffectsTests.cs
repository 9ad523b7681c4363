/*
 * Checks HeadsetEffects against the in-memory settings stub. Each test drives the setters and
 * getters. Where a value is scaled or derived, the test also reads the raw stored setting from the
 * active profile's store, which pins down the mapping. All tests share the static
 * NahimicSettingsControl.s_NahimicSettings, so the constructor puts a fresh NSSettings there
 * before every test, and parallel test runs are turned off for the assembly. Per-profile effects
 * are tested after SetActiveProfile, and global ones such as render, capture, noise reduction and
 * volume stabilizer are tested without it.
 */
using NahimicAPI;
using NahimicSettingsControlLib;
using NahimicSettingsWPFControls;
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace NahimicAPI.Tests
{
    public class HeadsetEffectsTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own
        /// HeadsetEffects. Field initializers run before the constructor body, so this object
        /// exists before the settings object is replaced.
        /// </summary>
        private readonly HeadsetEffects effects = new HeadsetEffects();

        // each test starts from a fresh settings object
        public HeadsetEffectsTests()
        {
            // The new object has no profiles and no global profile, so GetGlobalProfile gives null
            // until a profile is set.
            NahimicSettingsControl.s_NahimicSettings = new NSSettings();
        }

        // a setting of the active profile's store
        private static INSSetting Open( ENahimicSetting setting )
        {
            INSProfile profile = null;
            // If no global profile is set yet, the OpenStore call below throws a
            // NullReferenceException, so each test that uses this helper first calls
            // SetActiveProfile.
            NahimicSettingsControl.s_NahimicSettings.GetGlobalProfile( ref profile );
            INSStore store = null;
            profile.OpenStore( ref store );
            INSSetting nsSetting = null;
            // A setting opened for the first time is created with a zero or false value and kept.
            // Reading a setting that was never written therefore gives 0, and a value written
            // through this helper is the one HeadsetEffects later reads.
            store.OpenSetting( setting, ref nsSetting );
            return nsSetting;
        }

        private static float StoredFloat( ENahimicSetting setting )
        {
            float value = 0.0f;
            Open( setting ).GetFloatSetting( ref value );
            return value;
        }

        private static bool StoredBool( ENahimicSetting setting )
        {
            bool value = false;
            Open( setting ).GetBoolSetting( ref value );
            return value;
        }

        [Fact]
        public void Render()
        {
            // Render and capture need no active profile, because they are global states.
            effects.SetRenderState( true );
            Assert.True( effects.GetRenderState() );
        }

        [Fact]
        public void Capture()
        {
            effects.SetCaptureState( true );
            Assert.True( effects.GetCaptureState() );
        }

        [Fact]
        public void SmartVolume()
        {
            effects.SetActiveProfile( ProfileType.Movie );
            effects.SetSmartVolumeState( true );
            effects.SetSmartVolumeLoudness( SmartVolumeLoudness.SOFT );
            effects.SetSmartVolumeGain( 75 );

            Assert.True( effects.GetSmartVolumeState() );
            // Besides the getter round trips, the raw store is checked. SOFT is expected to store
            // mode id 2 and a target loudness of -27.0, and a gain of 75 is expected to store
            // -36.0 as the band 1 curve maximum.
            int mode = 0;
            Open( ENahimicSetting.NS_PF_SV_MODE_ID ).GetLongSetting( ref mode );
            Assert.Equal( 2, mode );
            Assert.Equal( SmartVolumeLoudness.SOFT, effects.GetSmartVolumeLoudness() );
            Assert.Equal( -27.0f, StoredFloat( ENahimicSetting.NS_PF_SV_TARGET_LOUDNESS ) );
            Assert.Equal( 75.0f, effects.GetSmartVolumeGain() );
            Assert.Equal( -36.0f, StoredFloat( ENahimicSetting.NS_PF_SV_CURVE_BAND1_MAX_GAIN ) );
        }

        [Fact]
        public void VoiceClarity()
        {
            effects.SetActiveProfile( ProfileType.Communications );
            effects.SetVoiceClarityState( true );
            effects.SetVoiceClarityGain( 75 );
            Assert.True( effects.GetVoiceClarityState() );
            // The float is compared exactly, so 75 must come back through the scaling with no
            // rounding error.
            Assert.Equal( 75.0f, effects.GetVoiceClarityGain() );
        }

        [Fact]
        public void BassBoost()
        {
            effects.SetActiveProfile( ProfileType.Music );
            effects.SetBassBoostState( true );
            effects.SetBassBoostGain( 75 );
            Assert.True( effects.GetBassBoostState() );
            Assert.Equal( 75.0f, effects.GetBassBoostGain() );
        }

        [Fact]
        public void TrebleBoost()
        {
            effects.SetActiveProfile( ProfileType.Music );
            effects.SetTrebleBoostState( true );
            effects.SetTrebleBoostGain( 75 );
            Assert.True( effects.GetTrebleBoostState() );
            Assert.Equal( 75.0f, effects.GetTrebleBoostGain() );
        }

        [Fact]
        public void Reverb()
        {
            effects.SetActiveProfile( ProfileType.Movie );
            // Gain and filter are written before the effect is enabled, and both are still
            // expected to read back afterwards.
            effects.SetReverbGain( 75 );
            effects.SetReverbFilter( ReverbFilter.CHURCH );
            effects.SetReverbState( true );

            Assert.True( effects.GetReverbState() );
            Assert.Equal( ReverbFilter.CHURCH, effects.GetReverbFilter() );
            Assert.Equal( 75.0f, effects.GetReverbGain() );
        }

        [Fact]
        public void Surround()
        {
            effects.SetActiveProfile( ProfileType.Movie );
            // Enabling surround is expected to also set NS_PF_SURROUND_VIRTUALHD_HP and
            // NS_PF_SURROUND_VIRTUALHD_SP in the active profile's store.
            effects.SetSurroundState( true );
            Assert.True( effects.GetSurroundState() );
            Assert.True( StoredBool( ENahimicSetting.NS_PF_SURROUND_VIRTUALHD_HP ) );
            Assert.True( StoredBool( ENahimicSetting.NS_PF_SURROUND_VIRTUALHD_SP ) );
        }

        [Fact]
        public void Upmix()
        {
            effects.SetActiveProfile( ProfileType.Gaming );
            effects.SetUpmixState( true );
            Assert.True( effects.GetUpmixState() );
        }

        [Fact]
        public void NoiseReduction()
        {
            // No profile is chosen because noise reduction is global.
            effects.SetNoiseReductionState( true );
            effects.SetNoiseReductionLevel( 80 );
            Assert.True( effects.GetNoiseReductionState() );
            // The comparison is to three decimal places because 80 may come back with float error
            // after scaling.
            Assert.Equal( 80.0f, effects.GetNoiseReductionLevel(), 3 );
        }

        [Fact]
        public void VolumeStabilizer()
        {
            effects.SetVolumeStabilizerState( true );
            effects.SetVolumeStabilizerLevel( 75 );
            Assert.True( effects.GetVolumeStabilizerState() );
            Assert.Equal( 75.0f, effects.GetVolumeStabilizerLevel() );
        }

        [Fact]
        public void Equalizer()
        {
            effects.SetActiveProfile( ProfileType.Music );
            effects.SetEqualizerState( true );
            // EQ31Hz and EQ16kHz are the first and last bands. The raw reads below check that they
            // map to NS_PF_EQ_1 and NS_PF_EQ_10, the two ends of the consecutive block.
            effects.SetEqualizerBandGains( new Dictionary<EqualizerBands, float> { { EqualizerBands.EQ31Hz, 4.5f }, { EqualizerBands.EQ16kHz, -3.0f } } );

            Assert.True( effects.GetEqualizerState() );
            Dictionary<EqualizerBands, float> gains = effects.GetEqualizerBandGains();
            // The getter returns all ten bands, not only the two that were written.
            Assert.Equal( 10, gains.Count );
            Assert.Equal( 4.5f, gains[EqualizerBands.EQ31Hz] );
            Assert.Equal( -3.0f, gains[EqualizerBands.EQ16kHz] );
            Assert.Equal( 4.5f, StoredFloat( ENahimicSetting.NS_PF_EQ_1 ) );
            Assert.Equal( -3.0f, StoredFloat( ENahimicSetting.NS_PF_EQ_10 ) );
        }

        [Fact]
        public void ActiveProfile()
        {
            effects.SetActiveProfile( ProfileType.Gaming );
            // Besides recording the profile, SetActiveProfile is expected to switch
            // UseGlobalProfile on.
            Assert.Equal( ProfileType.Gaming, effects.GetActiveProfile() );
            Assert.True( NahimicSettingsControl.s_NahimicSettings.UseGlobalProfile );
        }

        [Fact]
        public void GainsScaleBetweenZeroToHundredAndTheStoredRange()
        {
            effects.SetActiveProfile( ProfileType.Music );
            // ProfilesAreCreatedOnDemandAndMusicIsDefault reads 50 from an empty store, so stored
            // 0.0 corresponds to 50. With 6.0 stored at 75, that fits 0.24 per point, so 100 gives
            // 12.0.
            effects.SetReverbGain( 75 );
            Assert.Equal( 6.0f, StoredFloat( ENahimicSetting.NS_PF_RV_GAIN ) );
            Assert.Equal( 75.0f, effects.GetReverbGain() );

            // 150 is above the 0 to 100 input range, so it is clamped to 100, stores 12.0 and
            // reads back as 100.
            effects.SetReverbGain( 150 );
            Assert.Equal( 12.0f, StoredFloat( ENahimicSetting.NS_PF_RV_GAIN ) );
            Assert.Equal( 100.0f, effects.GetReverbGain() );

            // Bass boost is expected to clamp -10 to 0 and store 0.0. A fresh profile reads a bass
            // gain of 0, so this stored range starts at 0.0.
            effects.SetBassBoostGain( -10 );
            Assert.Equal( 0.0f, StoredFloat( ENahimicSetting.NS_PF_BB_GAIN ) );

            // a stored value beyond the range reads back clamped
            Open( ENahimicSetting.NS_PF_BB_GAIN ).SetFloatSetting( 20.0f );
            Assert.Equal( 100.0f, effects.GetBassBoostGain() );
        }

        [Fact]
        public void UnknownLoudnessReadsAsExtremeAndIsRewritten()
        {
            effects.SetActiveProfile( ProfileType.Music );
            // The fresh Music profile holds a loudness of 0.0, which matches no level. The getter
            // is expected to report EXTREME and write -9.0 into both the loudness and its target,
            // which the raw reads then confirm.
            Assert.Equal( SmartVolumeLoudness.EXTREME, effects.GetSmartVolumeLoudness() );
            Assert.Equal( -9.0f, StoredFloat( ENahimicSetting.NS_PF_SV_LOUDNESS ) );
            Assert.Equal( -9.0f, StoredFloat( ENahimicSetting.NS_PF_SV_TARGET_LOUDNESS ) );
        }

        [Fact]
        public void BandGainsAreClampedAndOnlyTheGivenBandsWritten()
        {
            effects.SetActiveProfile( ProfileType.Music );
            effects.SetEqualizerBandGains( new Dictionary<EqualizerBands, float> { { EqualizerBands.EQ1kHz, 3.0f } } );
            // This second call names other bands, so EQ1kHz must keep the 3.0 from the first call.
            // The inputs of 20 and -20 are expected to be clamped to 12 and -12.
            effects.SetEqualizerBandGains( new Dictionary<EqualizerBands, float> { { EqualizerBands.EQ62Hz, 20.0f }, { EqualizerBands.EQ8kHz, -20.0f } } );

            Dictionary<EqualizerBands, float> gains = effects.GetEqualizerBandGains();
            Assert.Equal( 3.0f, gains[EqualizerBands.EQ1kHz] );
            Assert.Equal( 12.0f, gains[EqualizerBands.EQ62Hz] );
            Assert.Equal( -12.0f, gains[EqualizerBands.EQ8kHz] );
        }

        [Fact]
        public void ProfilesAreCreatedOnDemandAndMusicIsDefault()
        {
            // with no active profile, Music is reported and a gain reads as its scaled default
            Assert.Equal( ProfileType.Music, effects.GetActiveProfile() );
            Assert.Equal( 50.0f, effects.GetReverbGain() );

            // Switching back to Music is expected to reuse its profile rather than add one. Three
            // switches therefore leave two profiles, and the Music profile carries the name
            // "Default".
            effects.SetActiveProfile( ProfileType.Music );
            effects.SetActiveProfile( ProfileType.Movie );
            effects.SetActiveProfile( ProfileType.Music );

            int count = 0;
            NahimicSettingsControl.s_NahimicSettings.GetProfileCount( ref count );
            Assert.Equal( 2, count );
            INSProfile profile = null;
            NahimicSettingsControl.s_NahimicSettings.GetGlobalProfile( ref profile );
            string name = null;
            profile.GetName( ref name );
            Assert.Equal( "Default", name );
            Assert.Equal( ProfileType.Music, effects.GetActiveProfile() );
        }

        [Fact]
        public void ProfileValuesFollowTheActiveProfileAndGlobalOnesDoNot()
        {
            // Bass boost gain is per profile. Render, capture, noise reduction level and volume
            // stabilizer level are expected to be kept outside the profiles.
            effects.SetActiveProfile( ProfileType.Music );
            effects.SetBassBoostGain( 75 );
            effects.SetRenderState( true );
            effects.SetCaptureState( true );
            effects.SetNoiseReductionLevel( 80 );
            effects.SetVolumeStabilizerLevel( 75 );

            effects.SetActiveProfile( ProfileType.Gaming );
            // The Gaming profile is new, so its bass gain reads 0, while the global values keep
            // what was set under Music.
            Assert.Equal( 0.0f, effects.GetBassBoostGain() );
            Assert.True( effects.GetRenderState() );
            Assert.True( effects.GetCaptureState() );
            Assert.Equal( 80.0f, effects.GetNoiseReductionLevel(), 3 );
            Assert.Equal( 75.0f, effects.GetVolumeStabilizerLevel() );

            effects.SetActiveProfile( ProfileType.Music );
            // Returning to Music shows that its own store kept 75, so the profile is reused, not
            // recreated.
            Assert.Equal( 75.0f, effects.GetBassBoostGain() );
        }
    }
}
