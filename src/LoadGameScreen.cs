/*
 * Load menu listing five save slots and an exit entry. Picking a slot stores that slot's XML path
 * in this screen and replaces GameOptions.Environment with a fresh Environment. The exit entry
 * closes the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Shadow_Thief
{
    class LoadGameScreen : MenuScreen
    {
        public LoadGameScreen() : base("Load Game")
        {
            // No slot is chosen until a Selected handler runs, and the environment is reset as
            // soon as the menu opens.
            this.path = "";

            GameOptions.Environment = new Environment();

            MenuEntry SaveFile1 = new MenuEntry("SaveFile1");
            MenuEntry SaveFile2 = new MenuEntry("SaveFile2");
            MenuEntry SaveFile3 = new MenuEntry("SaveFile3");
            MenuEntry SaveFile4 = new MenuEntry("SaveFile4");
            MenuEntry SaveFile5 = new MenuEntry("SaveFile5");
            MenuEntry exit = new MenuEntry("Exit to Main Menu");

            SaveFile1.Selected += SaveFile1Selected;
            SaveFile2.Selected += SaveFile2Selected;
            SaveFile3.Selected += SaveFile3Selected;
            SaveFile4.Selected += SaveFile4Selected;
            SaveFile5.Selected += SaveFile5Selected;
            exit.Selected += OnCancel;

            MenuEntries.Add(SaveFile1);
            MenuEntries.Add(SaveFile2);
            MenuEntries.Add(SaveFile3);
            MenuEntries.Add(SaveFile4);
            MenuEntries.Add(SaveFile5);
            MenuEntries.Add(exit);

        }

        /// <summary>
        /// Holds the chosen slot's file path under Content/Saves; each handler overwrites it, so
        /// only the last choice is kept.
        /// </summary>
        String path;
        /// <summary>
        /// The five handlers differ only in the slot number in the path; each also discards the
        /// current Environment for a new one.
        /// </summary>
        void SaveFile1Selected(object sender, PlayerIndexEventArgs e)
        {
            this.path = "Content/Saves/SaveFile1.xml";
            GameOptions.Environment = new Environment();
        }
        void SaveFile2Selected(object sender, PlayerIndexEventArgs e)
            {
            this.path = "Content/Saves/SaveFile2.xml";
            GameOptions.Environment = new Environment();
            }
        void SaveFile3Selected(object sender, PlayerIndexEventArgs e)
            {
            this.path = "Content/Saves/SaveFile3.xml";
            GameOptions.Environment = new Environment();
            }
        void SaveFile4Selected(object sender, PlayerIndexEventArgs e)
        {
            this.path = "Content/Saves/SaveFile4.xml";
            GameOptions.Environment = new Environment();
        }
        void SaveFile5Selected(object sender, PlayerIndexEventArgs e)
        { 
            this.path = "Content/Saves/SaveFile5.xml";
            GameOptions.Environment = new Environment();
        }

        /// <summary>
        /// Closes the menu without touching the chosen path or the environment.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }
    }
}
