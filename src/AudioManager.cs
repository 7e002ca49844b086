using Microsoft.Xna.Framework.Audio;

namespace SoccerRush
{
    /// <summary>
    /// Owns the engine, wave bank and sound bank. The wave bank must be created before cues from
    /// the sound bank can play.
    /// </summary>
    public class AudioManager
    {
        AudioEngine _audioEngine;
        WaveBank _waveBank;
        SoundBank _soundBank;
        public AudioManager()
        {
            // The paths are relative to the program's folder, not loaded through the content
            // manager, so the files must sit under Content\sounds beside the program.
            _audioEngine = new AudioEngine(@"Content\sounds\nsr.xgs");
            _waveBank = new WaveBank(_audioEngine, @"Content\sounds\Wave Bank.xwb");
            _soundBank = new SoundBank(_audioEngine, @"Content\sounds\Sound Bank.xsb");
        }

        public Cue Play(string name)
        {
            // GetCue gives a new cue each call, so repeated calls overlap rather than restart.
            Cue cue = _soundBank.GetCue(name);
            cue.Play();
            return cue;
        }

        public Cue PlayIfNotPlaying(string name, Cue cueToCheck)
        {
            // A null cue or a finished cue starts a new one; otherwise the same cue is returned,
            // so callers should keep the returned value.
            if (cueToCheck == null || !cueToCheck.IsPlaying)
            {
                Cue cue = _soundBank.GetCue(name);
                cue.Play();
                return cue;
            }
            return cueToCheck;
        }

        public void Stop(Cue cue)
        {
            if (cue != null)
            {
                // Immediate cuts the sound off without letting its release play out.
                cue.Stop(AudioStopOptions.Immediate);
            }
        }
    }
}
