/*
 * Draws the options menu over the animated menu scene and lets the player change volume, each
 * player's look sensitivity and each player's camera inversion, writing straight into
 * GameSettings.Default. Run is called every frame: it picks the row colours, draws everything,
 * reads input through HandleInput, and then steps any fade by changing only the alpha of the
 * shared text colours. Input is read only while no fade runs. Leaving saves the settings, or first
 * asks through a Guide message box when the storage device is gone, whose answer arrives in
 * StorageReselected. When the fade-out ends, Quit becomes true.
 */
using System;
using Pelravo.Game;
using Pelravo.Helpers;
using Pelravo.Shaders;
using Pelravo.Sounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Pelravo.GameScreens
{
    public class OptionScreen : IGameScreen
    {
        /// <summary>
        /// Ends of the divider under the title; the three pairs sit one pixel apart vertically and
        /// are drawn together as a line three pixels thick.
        /// </summary>
        protected Point lineStart;
        protected Point lineEnd;

        protected Point lineStart2;
        protected Point lineEnd2;

        protected Point lineStart3;
        protected Point lineEnd3;

        protected GameTransition transition;
        protected GameTransition Transition
        {
            get { return transition; }
            // Setting a transition restarts its clock, so every fade runs its full 250 ms from
            // fully transparent or fully opaque.
            set
            {
                transition = value;
                time = 0;
            }
        }

        /// <summary>
        /// textColour is the base row colour, selectedTextColour marks the selected row and
        /// unselectedTextColour draws unlit bar glyphs. The three row colours below are copied from
        /// these in Run every frame, so they pick up the current fade alpha.
        /// </summary>
        protected Color textColour;
        protected Color selectedTextColour;
        protected Color unselectedTextColour;
        protected Color volumeColour;
        protected Color sensitivityColour;
        protected Color sensitivityTwoColour;

        protected float TransitionTime = 250f;
        protected float time;

        /// <summary>
        /// Selected row, 0 to 4: volume, P1 sensitivity, P1 invert, P2 sensitivity and P2 invert,
        /// in the order Run draws them.
        /// </summary>
        protected int selectedOption;

        private bool quit;

        public string Name { get { return "OptionScreen"; } }

        public bool Quit { get { return quit; } }

        public OptionScreen()
        {
            // Scaled from the back buffer size: at 1280 by 720 the divider runs from x 110 to x
            // 1170 at y 160.
            lineStart = new Point((int)(0.0859375f * BaseGame.Width), (int)((2f / 9f) * BaseGame.Height));
            lineEnd = new Point((int)(0.9140625f * BaseGame.Width), (int)((2f / 9f) * BaseGame.Height));

            lineStart2 = new Point(lineStart.X, lineStart.Y + 1);
            lineEnd2 = new Point(lineEnd.X, lineEnd.Y + 1);

            lineStart3 = new Point(lineStart.X, lineStart.Y + 2);
            lineEnd3 = new Point(lineEnd.X, lineEnd.Y + 2);

            Transition = GameTransition.FadeIn;

            // Every colour starts with zero alpha so that the fade-in, which starts from the
            // Transition assignment above, can raise it.
            textColour = new Color(0, 0, 0, 0);
            selectedTextColour = new Color(255, 0, 0, 0);
            unselectedTextColour = new Color(255, 255, 255, 0);
            volumeColour = textColour;
            sensitivityColour = textColour;
            sensitivityTwoColour = textColour;

            selectedOption = 0;
        }

        private void StorageReselected(IAsyncResult result)
        {
            // A null result means the box was closed without a choice; the screen then stays open,
            // and B or Space asks again.
            int? res = Guide.EndShowMessageBox(result);
            if (res != null)
            {
                // Disabling saving means later exits from this screen skip the prompt and go
                // straight to Save and the fade-out.
                if (res.Value == 0)
                    GameSettings.Save();
                else if (res.Value == 1)
                    GameSettings.DisableSaving = true;
                Transition = GameTransition.FadeOut;
            }
        }

        private void HandleInput()
        {
            // All input is ignored while a fade runs, so the menu cannot be changed or left
            // mid-fade.
            if (Transition == GameTransition.None)
            {
                if (Input.GamePadBJustPressed || Input.KeyboardKeyJustPressed(Microsoft.Xna.Framework.Input.Keys.Space))
                {
                    // With no storage device and saving still enabled, leaving waits for the
                    // message box to be answered; the Guide.IsVisible check stops repeated presses
                    // from opening a second box.
                    if (FileHelper.IsStorageNull && !GameSettings.DisableSaving)
                    {
                        if (!Guide.IsVisible)
                        {
                            // Buttons are passed in this order, so the callback receives 0 for
                            // saving and 1 for continuing without saving; 0 is also the default
                            // button.
                            Guide.BeginShowMessageBox(Input.PlayerOneIndex, "Disconnected Storage Device", "Your previously selected storage device has been disconnected.\n\nWould you like to save to the Hard Drive?",
                                new string[] { 
                                "Save to Hard Drive", "Continue without saving"}, 0, MessageBoxIcon.None, new AsyncCallback(StorageReselected), null);
                        }
                    }
                    else
                    {
                        GameSettings.Save();
                        Transition = GameTransition.FadeOut;
                    }
                    // Returning here keeps the same frame's navigation and value keys from being
                    // applied after the exit was chosen.
                    return;
                }

                // Row moves are clamped to 0..4; down is checked first, so pressing both moves
                // down. The switch below then acts on the row just reached in the same frame.
                if ((Input.GamePadDownJustPressed || Input.KeyboardDownJustPressed) && selectedOption < 4)
                {
                    selectedOption++;
                }
                else if ((Input.GamePadUpJustPressed || Input.KeyboardUpJustPressed) && selectedOption > 0)
                {
                    selectedOption--;
                }

                switch (selectedOption)
                {
                    case 0:
                        // Volume stays within 1 to 5; SetVolume applies each step at once, so the
                        // change is heard while still on this screen.
                        if ((Input.GamePadRightJustPressed || Input.KeyboardRightJustPressed) && GameSettings.Default.RawVolume < 5)
                        {
                            GameSettings.Default.RawVolume += 1;
                            Sound.SetVolume();
                        }
                        else if ((Input.GamePadLeftJustPressed || Input.KeyboardLeftJustPressed) && GameSettings.Default.RawVolume > 1)
                        {
                            GameSettings.Default.RawVolume -= 1;
                            Sound.SetVolume();
                        }
                        break;
                    case 1:
                        // Sensitivity uses the same 1 to 5 range as volume; here the value is only
                        // stored.
                        if ((Input.GamePadRightJustPressed || Input.KeyboardRightJustPressed) && GameSettings.Default.RawSensitivityPlayerOne < 5)
                        {
                            GameSettings.Default.RawSensitivityPlayerOne += 1;
                        }
                        else if ((Input.GamePadLeftJustPressed || Input.KeyboardLeftJustPressed) && GameSettings.Default.RawSensitivityPlayerOne > 1)
                        {
                            GameSettings.Default.RawSensitivityPlayerOne -= 1;
                        }
                        break;
                    case 2:
                        // Right turns inversion on and left turns it off, each only when that
                        // changes the value; the gamepad A button toggles it when neither
                        // direction applied.
                        if ((Input.GamePadRightJustPressed || Input.KeyboardRightJustPressed) && !GameSettings.Default.CameraInvertedPlayerOne)
                        {
                            GameSettings.Default.CameraInvertedPlayerOne = true;
                        }
                        else if ((Input.GamePadLeftJustPressed || Input.KeyboardLeftJustPressed) && GameSettings.Default.CameraInvertedPlayerOne)
                        {
                            GameSettings.Default.CameraInvertedPlayerOne = false;
                        }
                        else if (Input.GamePadAJustPressed)
                        {
                            GameSettings.Default.CameraInvertedPlayerOne = !GameSettings.Default.CameraInvertedPlayerOne;
                        }
                        break;
                    case 3:
                        if ((Input.GamePadRightJustPressed || Input.KeyboardRightJustPressed) && GameSettings.Default.RawSensitivityPlayerTwo < 5)
                        {
                            GameSettings.Default.RawSensitivityPlayerTwo += 1;
                        }
                        else if ((Input.GamePadLeftJustPressed || Input.KeyboardLeftJustPressed) && GameSettings.Default.RawSensitivityPlayerTwo > 1)
                        {
                            GameSettings.Default.RawSensitivityPlayerTwo -= 1;
                        }
                        break;
                    case 4:
                        // Same rules as player one's inversion, applied to player two's setting.
                        if ((Input.GamePadRightJustPressed || Input.KeyboardRightJustPressed) && !GameSettings.Default.CameraInvertedPlayerTwo)
                        {
                            GameSettings.Default.CameraInvertedPlayerTwo = true;
                        }
                        else if ((Input.GamePadLeftJustPressed || Input.KeyboardLeftJustPressed) && GameSettings.Default.CameraInvertedPlayerTwo)
                        {
                            GameSettings.Default.CameraInvertedPlayerTwo = false;
                        }
                        else if (Input.GamePadAJustPressed)
                        {
                            GameSettings.Default.CameraInvertedPlayerTwo = !GameSettings.Default.CameraInvertedPlayerTwo;
                        }
                        break;
                }
            }
        }

        public void Run(YourGame game)
        {
            // Rows 2 and 4 leave all three bar colours at textColour because the invert rows
            // choose their own colour inline when drawn.
            switch (selectedOption)
            {
                case 0:
                    volumeColour = selectedTextColour;
                    sensitivityColour = textColour;
                    sensitivityTwoColour = textColour;
                    break;
                case 1:
                    volumeColour = textColour;
                    sensitivityColour = selectedTextColour;
                    sensitivityTwoColour = textColour;
                    break;
                case 2:
                    volumeColour = textColour;
                    sensitivityColour = textColour;
                    sensitivityTwoColour = textColour;
                    break;
                case 3:
                    volumeColour = textColour;
                    sensitivityColour = textColour;
                    sensitivityTwoColour = selectedTextColour;
                    break;
                case 4:
                    volumeColour = textColour;
                    sensitivityColour = textColour;
                    sensitivityTwoColour = textColour;
                    break;
            }

            // The menu scene is rendered first as a backdrop, with the view set to the menu
            // camera, and the options text is drawn over it.
            BaseGame.ViewMatrix = Matrix.CreateLookAt(YourGame.MenuCameraPosition, YourGame.MenuCameraLookAt, Vector3.Up);
            game.GraphicsDevice.Clear(Color.Green);
            YourGame.MenuGame.Run(game);

            Pelravo.Graphics.TextureFont.WriteTextViaCenterPosition(640, 60, "Options", textColour, 2f);

            // The divider is drawn in opaque black and takes no part in the fade.
            BaseGame.DrawLine(lineStart, lineEnd, Color.Black);
            BaseGame.DrawLine(lineStart2, lineEnd2, Color.Black);
            BaseGame.DrawLine(lineStart3, lineEnd3, Color.Black);

            Pelravo.Graphics.TextureFont.WriteText(300, 230, "Volume:", volumeColour, 0.6f);
            // Each bar is five glyphs growing in scale to the right; glyph n takes the row colour
            // when the value is at least n and unselectedTextColour otherwise. At volume 3 the
            // glyphs at x 994, 1017 and 1043 are lit and those at 1070 and 1100 are not. The
            // smallest glyph is always lit because the value never goes below 1.
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1100, 180, "i", (GameSettings.Default.RawVolume >= 5) ? volumeColour : unselectedTextColour, 2f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1070, 190, "i", (GameSettings.Default.RawVolume >= 4) ? volumeColour : unselectedTextColour, 1.8f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1043, 198, "i", (GameSettings.Default.RawVolume >= 3) ? volumeColour : unselectedTextColour, 1.6f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1017, 207, "i", (GameSettings.Default.RawVolume >= 2) ? volumeColour : unselectedTextColour, 1.4f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(994, 216, "i", volumeColour, 1.2f);

            Pelravo.Graphics.TextureFont.WriteText(300, 325, "P1 Sensitivity:", sensitivityColour, 0.6f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1100, 275, "i", (GameSettings.Default.RawSensitivityPlayerOne >= 5) ? sensitivityColour : unselectedTextColour, 2f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1070, 285, "i", (GameSettings.Default.RawSensitivityPlayerOne >= 4) ? sensitivityColour : unselectedTextColour, 1.8f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1043, 293, "i", (GameSettings.Default.RawSensitivityPlayerOne >= 3) ? sensitivityColour : unselectedTextColour, 1.6f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1017, 302, "i", (GameSettings.Default.RawSensitivityPlayerOne >= 2) ? sensitivityColour : unselectedTextColour, 1.4f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(994, 311, "i", sensitivityColour, 1.2f);

            // The invert rows print Yes or No and use selectedTextColour only while their row is
            // selected.
            Pelravo.Graphics.TextureFont.WriteText(300, 400, "P1 Invert Camera: " + ((GameSettings.Default.CameraInvertedPlayerOne) ? "Yes" : "No"), ((selectedOption == 2) ? selectedTextColour : textColour), 0.6f);

            Pelravo.Graphics.TextureFont.WriteText(300, 475, "P2 Sensitivity:", sensitivityTwoColour, 0.6f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1100, 425, "i", (GameSettings.Default.RawSensitivityPlayerTwo >= 5) ? sensitivityTwoColour : unselectedTextColour, 2f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1070, 435, "i", (GameSettings.Default.RawSensitivityPlayerTwo >= 4) ? sensitivityTwoColour : unselectedTextColour, 1.8f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1043, 443, "i", (GameSettings.Default.RawSensitivityPlayerTwo >= 3) ? sensitivityTwoColour : unselectedTextColour, 1.6f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(1017, 452, "i", (GameSettings.Default.RawSensitivityPlayerTwo >= 2) ? sensitivityTwoColour : unselectedTextColour, 1.4f);
            Pelravo.Graphics.TextureFont.WriteTextViaRightPosition(994, 461, "i", sensitivityTwoColour, 1.2f);

            Pelravo.Graphics.TextureFont.WriteText(300, 550, "P2 Invert Camera: " + ((GameSettings.Default.CameraInvertedPlayerTwo) ? "Yes" : "No"), ((selectedOption == 4) ? selectedTextColour : textColour), 0.6f);

            // The back hint uses fixed colours, so it stays visible through both fades.
            Pelravo.Graphics.TextureFont.WriteText(90, 610, "^", Color.White, 0.7f);
            Pelravo.Graphics.TextureFont.WriteText(150, 630, "Back", Color.Black, 0.4f);

            // Input is handled after drawing, so a change made this frame appears on the next one.
            HandleInput();

            switch (Transition)
            {
                case GameTransition.None:
                    break;
                case GameTransition.FadeIn:
                    {
                        // Alpha is 255 × time / 250, so after 125 ms it is 127. Once the ratio
                        // passes 1, all three colours are set fully opaque and the fade ends,
                        // which reopens input.
                        time += BaseGame.ElapsedTimeThisFrameInMs;
                        float percentOpaque = time / TransitionTime;
                        textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255f * percentOpaque));
                        selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, (byte)(255f * percentOpaque));
                        unselectedTextColour = new Color(unselectedTextColour.R, unselectedTextColour.G, unselectedTextColour.B, (byte)(255f * percentOpaque));

                        if (percentOpaque > 1f)
                        {
                            textColour = new Color(textColour.R, textColour.G, textColour.B, 255);
                            selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, 255);
                            unselectedTextColour = new Color(unselectedTextColour.R, unselectedTextColour.G, unselectedTextColour.B, 255);
                            Transition = GameTransition.None;
                        }
                        break;
                    }
                case GameTransition.FadeOut:
                    {
                        // The fade-out runs the same ratio in reverse; once it passes 1, the
                        // colours become fully transparent and quit is set, which is exposed
                        // through Quit.
                        time += BaseGame.ElapsedTimeThisFrameInMs;
                        float percentOpaque = time / TransitionTime;
                        textColour = new Color(textColour.R, textColour.G, textColour.B, (byte)(255f * (1f - percentOpaque)));
                        selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, (byte)(255f * (1f - percentOpaque)));
                        unselectedTextColour = new Color(unselectedTextColour.R, unselectedTextColour.G, unselectedTextColour.B, (byte)(255f * (1f - percentOpaque)));

                        if (percentOpaque > 1f)
                        {
                            textColour = new Color(textColour.R, textColour.G, textColour.B, 0);
                            selectedTextColour = new Color(selectedTextColour.R, selectedTextColour.G, selectedTextColour.B, 0);
                            unselectedTextColour = new Color(unselectedTextColour.R, unselectedTextColour.G, unselectedTextColour.B, 0);
                            quit = true;
                        }
                        break;
                    }
            }
        }
    }
}
