using System.Collections.Generic;

namespace NahimicAPI
{
    public interface IHeadsetEffects
    {
        // get Render On(true)/off(false) status
        bool GetRenderState();
        // set Render On(true)/off(false)
        void SetRenderState( bool state );

        // get Capture On(true)/off(false) status
        bool GetCaptureState();
        // set Capture On(true)/off(false)
        void SetCaptureState( bool state );

        // get Smart Volume On(true)/off(false)
        bool GetSmartVolumeState();
        // set Smart Volume On(true)/off(false)
        void SetSmartVolumeState( bool state );

        // get Smart Volume's loudness: EXTREME, BALANCED or SOFT
        SmartVolumeLoudness GetSmartVolumeLoudness();
        // set Smart Volume's loudness: EXTREME, BALANCED or SOFT
        void SetSmartVolumeLoudness( SmartVolumeLoudness smartLoudness );

        // get Smart Volume's gain: in range [0-100]
        float GetSmartVolumeGain();
        // set Smart Volume's gain: in range [0-100]
        void SetSmartVolumeGain( float gain );


        // get Voice Clarity On(true)/off(false)
        bool GetVoiceClarityState();
        // set Voice Clarity On(true)/off(false)
        void SetVoiceClarityState( bool state );

        // get Voice Clarity's gain: in range [0-100]
        float GetVoiceClarityGain();
        // set Voice Clarity's gain: in range [0-100]
        void SetVoiceClarityGain( float gain );


        // get Bass Boost On(true)/off(false)
        bool GetBassBoostState();
        // set Bass Boost On(true)/off(false)
        void SetBassBoostState( bool state );

        // get Bass Boost's gain: in range [0-100]
        float GetBassBoostGain();
        // set Bass Boost's gain: in range [0-100]
        void SetBassBoostGain( float gain );


        // get Treble Boost On(true)/off(false)
        bool GetTrebleBoostState();
        // set Treble Boost On(true)/off(false)
        void SetTrebleBoostState( bool state );

        // get Treble Boost's gain: in range [0-100]
        float GetTrebleBoostGain();
        // set Treble Boost's gain: in range [0-100]
        void SetTrebleBoostGain( float gain );


        // get Reverb On(true)/off(false)
        bool GetReverbState();
        // set Reverb On(true)/off(false)
        void SetReverbState( bool state );

        // get Reverb's filter: STUDIO, THEATER, LIVE, CAVE, CHURCH or STADIUM
        ReverbFilter GetReverbFilter();
        // set Reverb's filter: STUDIO, THEATER, LIVE, CAVE, CHURCH or STADIUM
        void SetReverbFilter( ReverbFilter reverbFilter );

        // get Reverb's gain: in range [0-100]
        float GetReverbGain();
        // set Reverb's gain: in range [0-100]
        void SetReverbGain( float gain );


        // get Surround On(true)/off(false)
        bool GetSurroundState();
        // set Surround On(true)/off(false)
        void SetSurroundState( bool state );


        // get Upmix On(true)/off(false)
        bool GetUpmixState();
        // set Upmix On(true)/off(false)
        void SetUpmixState( bool state );


        // get Noise Reduction On(true)/off(false)
        bool GetNoiseReductionState();
        // set Noise Reduction On(true)/off(false)
        void SetNoiseReductionState( bool state );

        // set Noise Reduction Level: in range [0-100]
        void SetNoiseReductionLevel( float level );
        // get Noise Reduction Level: in range [0-100]
        float GetNoiseReductionLevel();


        // get Volume Stabilizer On(true)/off(false)
        bool GetVolumeStabilizerState();
        // set Volume Stabilizer On(true)/off(false)
        void SetVolumeStabilizerState( bool state );

        // set Volume Stabilizer's Level: in range [0-100]
        void SetVolumeStabilizerLevel( float level );
        // get Volume Stabilizer's Level: in range [0-100]
        float GetVolumeStabilizerLevel();


        // get Equalizer On(true)/off(false)
        bool GetEqualizerState();
        // set Equalizer On(true)/off(false)
        void SetEqualizerState( bool state );


        // get Equalizer's bands - gain map. Gain: in dB, in range [-12dB,12dB] for each band.
        Dictionary<EqualizerBands, float> GetEqualizerBandGains();
        /// <summary>
        /// Only the given bands are written; each gain is clamped to [-12dB,12dB].
        /// </summary>
        void SetEqualizerBandGains( Dictionary<EqualizerBands, float> gains );

        /// <summary>
        /// A missing profile is created on demand; Music uses the "Default" profile.
        /// </summary>
        void SetActiveProfile( ProfileType profileType );
        /// <summary>
        /// Returns Music when no profile is active or its name is unknown.
        /// </summary>
        ProfileType GetActiveProfile();
    }
}
