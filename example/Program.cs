/*
 * Turns on and tunes bass boost, reverb, the equalizer and noise reduction through the
 * IHeadsetEffects interface, then reads each value back and prints it. The printed values are what
 * was stored, after any scaling or clamping by HeadsetEffects. The tests show that noise reduction
 * is kept outside the profiles, so the profile choice does not affect it.
 */
using NahimicAPI;
using System;
using System.Collections.Generic;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            IHeadsetEffects effects = new HeadsetEffects();

            // per-profile effects are written to the active profile, so choose one first
            effects.SetActiveProfile( ProfileType.Gaming );

            effects.SetBassBoostState( true );
            effects.SetBassBoostGain( 75 );
            effects.SetReverbState( true );
            effects.SetReverbFilter( ReverbFilter.CAVE );
            effects.SetReverbGain( 75 );
            effects.SetEqualizerState( true );
            // Only two bands are written here and the other bands keep their stored gains. The
            // loop below still prints every band, because the getter returns all ten.
            effects.SetEqualizerBandGains( new Dictionary<EqualizerBands, float> { { EqualizerBands.EQ62Hz, 4.5f }, { EqualizerBands.EQ8kHz, -3.0f } } );
            effects.SetNoiseReductionState( true );
            effects.SetNoiseReductionLevel( 80 );

            Console.WriteLine( $"active profile: {effects.GetActiveProfile()}" );
            Console.WriteLine( $"bass boost: {effects.GetBassBoostState()}, gain {effects.GetBassBoostGain()}" );
            Console.WriteLine( $"reverb: {effects.GetReverbState()}, filter {effects.GetReverbFilter()}, gain {effects.GetReverbGain()}" );
            Console.WriteLine( $"equalizer: {effects.GetEqualizerState()}" );
            foreach (KeyValuePair<EqualizerBands, float> band in effects.GetEqualizerBandGains())
            {
                Console.WriteLine( $"  {band.Key}: {band.Value} dB" );
            }
            Console.WriteLine( $"noise reduction: {effects.GetNoiseReductionState()}, level {effects.GetNoiseReductionLevel()}" );
        }
    }
}
