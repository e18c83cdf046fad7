using System.Linq;
using Microsoft.Xna.Framework.Audio;

namespace Shadow_Thief.Audio
{
    /// <summary>
    /// The static constructor captures ShadowThiefGame.Sounds on first use, so that sound bank must
    /// be loaded before any member here is touched.
    /// </summary>
    static class SoundTrack
    {

        #region Fields
        public const int NUMBER_OF_TRACKS = 1;

        static SoundBank sounds;

        static Cue currentCue;

        public static int CurrentTrack;

        public static bool EnableSoundTrack;

        #endregion

        #region Initialization
        static SoundTrack()
        {
            sounds = ShadowThiefGame.Sounds;
            EnableSoundTrack = true;
        }

        //Initializes and starts the soundtrack.
        public static void Initialize()
        {
            currentCue = sounds.GetCue("Music");

            StartTrack();
        }

        #endregion

        #region Update
        //Updates the soundtrack
        public static void Update()
        {
            if (EnableSoundTrack)
            {
                if (currentCue == null)
                {
                    StartTrack();
                }
                //If we reach the end of a soundtrack, start another one.
                else if (!currentCue.IsPlaying)
                {
                    StopTrack();
                    StartTrack();
                }
            }
            else if(currentCue != null)
            {
                // Disabling the music stops and drops the cue; enabling it again starts a new one
                // on the next Update.
                StopTrack();
            }
        }
        #endregion

        #region Componment
        //Starts a track from the coundbank.
        public static void StartTrack()
        {
            if (currentCue != null)
            {
                StopTrack();
            }
            
            // With NUMBER_OF_TRACKS at 1, Next(1) always returns 0.
            CurrentTrack = ShadowThiefGame.random.Next(NUMBER_OF_TRACKS);

            currentCue = sounds.GetCue("Music");
            currentCue.Play();
        }

        //Start a particular track from the soundbank.
        public static void StartTrack(int track)
        {
            if (currentCue != null)
            {
                StopTrack();
            }
            
            currentCue = sounds.GetCue("Music");
            
            CurrentTrack = track;
            
            currentCue.Play();
        }

        //Stops a playing track.
        public static void StopTrack()
        {
            // currentCue must not be null here. Nulling it after Dispose is what lets Update
            // start a new cue.
            currentCue.Stop(AudioStopOptions.AsAuthored);
            currentCue.Dispose();
            currentCue = null;
        }
        #endregion
    }
}
