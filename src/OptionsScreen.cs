/*
 * Builds an options menu of three entries: two flip a static setting in GameOptions and then
 * rewrite both labels from the current values, and the third hands Back to the base screen's
 * OnCancel.
 */
namespace Shadow_Thief
{
    /// <summary>
    /// Turns the music and the sound effects on and off.
    /// </summary>
    class OptionsScreen : MenuScreen
    {
        MenuEntry musicEntry;
        MenuEntry soundEffectsEntry;

        public OptionsScreen()
            : base("Options")
        {
            // The two toggle entries start with empty text because SetMenuEntryText fills them
            // from GameOptions, so that call must come after both are created or it would
            // dereference null.
            musicEntry = new MenuEntry(string.Empty);
            soundEffectsEntry = new MenuEntry(string.Empty);
            MenuEntry backEntry = new MenuEntry("Back");
            SetMenuEntryText();

            musicEntry.Selected += MusicEntrySelected;
            soundEffectsEntry.Selected += SoundEffectsEntrySelected;
            backEntry.Selected += OnCancel;

            MenuEntries.Add(musicEntry);
            MenuEntries.Add(soundEffectsEntry);
            MenuEntries.Add(backEntry);
        }

        void SetMenuEntryText()
        {
            musicEntry.Text = "Music: " + (GameOptions.PlayMusic ? "On" : "Off");
            soundEffectsEntry.Text = "Sound Effects: " + (GameOptions.PlaySoundEffects ? "On" : "Off");
        }

        void MusicEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            GameOptions.PlayMusic = !GameOptions.PlayMusic;
            SetMenuEntryText();
        }

        void SoundEffectsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            GameOptions.PlaySoundEffects = !GameOptions.PlaySoundEffects;
            SetMenuEntryText();
        }
    }
}
