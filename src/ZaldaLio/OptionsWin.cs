/*
 * Builds and runs the options window, with button rows for resolution, difficulty, graphics
 * quality, fullscreen, weather, day/night cycle, portrait layout and combat speed, plus two volume
 * slidebars and a tutorial reset. Update colours the button of each current setting red and the
 * others yellow, reading party, snd, Screen and QualitySettings. CheckMouseClick writes a setting
 * on a click and then calls Update, either at once or on its next call through delayUpdate. init
 * must run first, since both methods use the widgets it creates.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


namespace ZaldaLio
{
    public static class OptionsWin
    {
        public static GuiWindow Win;

        	/// <summary>
        	/// Only the used slots are filled: difficulty 1..5, combat speed 1..6, graphics quality
        	/// 0..5, char interface 1..2, fullscreen 0..1; resolution buttons stay null beyond the
        	/// device's list.
        	/// </summary>
        	public static GuiButton[] butResolution = new GuiButton[50];
        	public static GuiButton[] butDifficulty = new GuiButton[6];
        	public static GuiButton[] butCombatSpeed = new GuiButton[10];
        	public static GuiButton[] butGraphicsQuality = new GuiButton[7];
        	public static GuiButton[] butCharInterface = new GuiButton[4];
            public static GuiButton[] butFullscreen = new GuiButton[4];
            public static GuiButton[] butRain = new GuiButton[2];
            public static GuiButton[] butDayCycle = new GuiButton[2];

            public static GuiButton butClose;
            public static GuiButton butResetTutorial;


            public static GuiSlidebar sldMusicVolume;
            public static GuiSlidebar sldSoundVolume;
            public static GuiText txtMusicVol;
            public static GuiText txtSoundVol;

            /// <summary>
            /// Set when a change may not show in Screen or other state right away; the next
            /// CheckMouseClick runs Update once and clears it.
            /// </summary>
            public static bool delayUpdate = false;


        	public static void init()
        	{
        		Win = new GuiWindow("Window4", new Vector3(570, 170, 300), new Size(770, 680), false, false);
        		butClose = new GuiButton(OptionsWin.Win, gui.CloseButton, new Vector2(735, 5), string.Empty, true);

                gui.SetCurrentPos(20, 30, 10, 10, 0);
                
        		new GuiText(Win, "Resolutions", col.lightblue, true, 150); gui.Space(5);
        		// Only the first 50 resolutions get buttons, matching the array size; buttons at
        		// index 23 and 47 pass false in the flag argument where the others pass true.
        		int per_row = 0;
        		foreach(Resolution res in Screen.resolutions) {
        			if(per_row < 50) {
        				butResolution[per_row] = new GuiButton(OptionsWin.Win, gui.BasicButton, res.width + " x " + res.height, (per_row % 24 == 23 ? false : true), true);
        				per_row ++;
        			}
        		}

                gui.SetCurrentPos(350, 30, 10, 0, 0);
                new GuiText(Win, "Difficulty", col.lightblue, true, 150); gui.Space(5);
                // Slot i stands for party.Dif = i - 3, so Casual is -2 and Elite is 2.
                butDifficulty[1] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Casual", true, true);
                butDifficulty[2] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Novice", true, true);
                butDifficulty[3] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Challenging", true, true);
                butDifficulty[4] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Expert", true, true);
                butDifficulty[5] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Elite", true, true);

                gui.Space(15);
                new GuiText(Win, "Graphics Quality", col.lightblue, true, 150); gui.Space(5);
                // Slot i is the QualitySettings level i, so levels 0..5 map straight onto these
                // buttons.
                butGraphicsQuality[0] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Fastest", true, true);
                butGraphicsQuality[1] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Fast", true, true);
                butGraphicsQuality[2] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Simple", true, true);
                butGraphicsQuality[3] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Good", true, true);
                butGraphicsQuality[4] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Beautiful", true, true);
                butGraphicsQuality[5] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Fantastic", true, true);

                gui.Space(15);
                butFullscreen[0] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Fullscreen", true, true);
                butFullscreen[1] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Windowed", true, true);

                gui.Space(15);
                new GuiText(Win, "Rain / Weather", col.lightblue, true, 150); gui.Space(5);
                butRain[0] = new GuiButton(OptionsWin.Win, gui.SmallButton, "On", false, true);
                butRain[1] = new GuiButton(OptionsWin.Win, gui.SmallButton, "Off", true, true);

                gui.Space(15);
                new GuiText(Win, "Day / Night Cycle", col.lightblue, true, 150); gui.Space(5);
                butDayCycle[0] = new GuiButton(OptionsWin.Win, gui.SmallButton, "On", false, true);
                butDayCycle[1] = new GuiButton(OptionsWin.Win, gui.SmallButton, "Off", true, true);

                gui.SetCurrentPos(540, 30, 10, 0, 0);
                new GuiText(Win, "Char. Interface", col.lightblue, true, 150); gui.Space(5);
                butCharInterface[1] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Normal (2 sides)", true, true);
                butCharInterface[2] = new GuiButton(OptionsWin.Win, gui.BasicButton, "Small (1 side)", true, true);
                gui.Space(15);

                new GuiText(Win, "Combat Speed", col.lightblue, true, 150); gui.Space(5);
                // Slot i stands for party.Spd = 160 - (i - 1) * 20, so slot 1 is 160 and slot 6 is
                // 60, matching the labels.
                butCombatSpeed[1] = new GuiButton(OptionsWin.Win, gui.BasicButton, "160%", true, true);
                butCombatSpeed[2] = new GuiButton(OptionsWin.Win, gui.BasicButton, "140%", true, true);
                butCombatSpeed[3] = new GuiButton(OptionsWin.Win, gui.BasicButton, "120%", true, true);
                butCombatSpeed[4] = new GuiButton(OptionsWin.Win, gui.BasicButton, "100%", true, true);
                butCombatSpeed[5] = new GuiButton(OptionsWin.Win, gui.BasicButton, "80%", true, true);
                butCombatSpeed[6] = new GuiButton(OptionsWin.Win, gui.BasicButton, "60%", true, true);

                gui.Space(15);
                new GuiText(Win, "Music Volume", col.lightblue, true, 150); gui.Space(5);
                // Volume slidebars run from 0 to 2 with 1 as start value, so the labels show 0% to
                // 200%.
                sldMusicVolume = new GuiSlidebar(Win, new Size(160, 20), 1.0f, 0f, 2.0f);
                gui.SpaceX(15); txtMusicVol = new GuiText(Win, "100%", col.yellow, true, 150);
                gui.Space(5);
                new GuiText(Win, "Sound Volume", col.lightblue, true, 150); gui.Space(5);
                sldSoundVolume = new GuiSlidebar(Win, new Size(160, 20), 1.0f, 0f, 2.0f);
                gui.SpaceX(15); txtSoundVol = new GuiText(Win, "100%", col.yellow, true, 150);

                gui.Space(10);
                butResetTutorial = new GuiButton(Win, gui.BasicButton, "Redo Fast Tutorial", true, true);

                gui.Space(30);

                Update();
        	}

        	public static void Update()
        	{
                for (int i = 1; i <= 5; i++)    butDifficulty[i].TextColor = col.yellow;
                // Inverse of the click mapping: Dif 0 gives slot 3, Challenging.
                butDifficulty[party.Dif + 3].TextColor = col.red;
                for (int i = 1; i <= 6; i++)    butCombatSpeed[i].TextColor = col.yellow;
                // Inverse of the click mapping: Spd 100 gives (160 - 100) / 20 + 1 = 4, the 100%
                // button.
                butCombatSpeed[(160 - party.Spd) / 20 + 1].TextColor = col.red;
                for (int i = 0; i < 6; i++)    butGraphicsQuality[i].TextColor = col.yellow;
                butGraphicsQuality[QualitySettings.GetQualityLevel()].TextColor = col.red;

                sldMusicVolume.value = snd.MusicVolume;
                sldSoundVolume.value = snd.SoundVolume;
                // The fraction is truncated to a whole percent: a volume of 1.256 shows 125%.
                txtMusicVol.text = ((int)(snd.MusicVolume * 100)).ToString() + "%";
                txtSoundVol.text = ((int)(snd.SoundVolume * 100)).ToString() + "%";

                if (party.SmallPortraits == false) { butCharInterface[1].TextColor = col.red; butCharInterface[2].TextColor = col.yellow; }
                else { butCharInterface[1].TextColor = col.yellow; butCharInterface[2].TextColor = col.red; }

                if (Screen.fullScreen) { butFullscreen[0].TextColor = col.red; butFullscreen[1].TextColor = col.yellow; }
                else { butFullscreen[0].TextColor = col.yellow; butFullscreen[1].TextColor = col.red; }

                if (party.WeatherActive) { butRain[0].TextColor = col.red; butRain[1].TextColor = col.yellow; }
                else { butRain[0].TextColor = col.yellow; butRain[1].TextColor = col.red; }

                if (party.DayNightCycleActive) { butDayCycle[0].TextColor = col.red; butDayCycle[1].TextColor = col.yellow; }
                else { butDayCycle[0].TextColor = col.yellow; butDayCycle[1].TextColor = col.red; }

                for (int i = 0; i < 50; i++)
                {
                    if (butResolution[i] != null) butResolution[i].TextColor = col.yellow;
                }
                int per_row = 0;
                // per_row walks Screen.resolutions in step with the buttons, so the button whose
                // size equals the current screen width and height is drawn red.
                foreach (Resolution res in Screen.resolutions)
                {
                    if (per_row < 50 && Screen.width == Screen.resolutions[per_row].width && Screen.height == Screen.resolutions[per_row].height)
                    {
                        butResolution[per_row].TextColor = col.red;
                    }
                    per_row ++;
                }
        	}

        	public static void CheckMouseClick()
        	{
                // The deferred refresh runs before the visibility check, so it happens even when
                // the window was closed right after the click.
                if (delayUpdate) { Update(); delayUpdate = false; }
                if (!Win.visible) return;

                string IDover = gui.ButtonOver;
                string SlidebarOver = gui.SlidebarOver;
                string TextOver = gui.TextOver;


                if (input.mc1)
                {
                    for (int i = 0; i < 50; i++)
                    {
                        if (butResolution[i] != null && IDover == butResolution[i].ID)
                        {
                            // Button i was built from Screen.resolutions[i], so the same index
                            // picks its size; the fullscreen mode is kept.
                            Screen.SetResolution(Screen.resolutions[i].width, Screen.resolutions[i].height, Screen.fullScreen);
                            delayUpdate = true;
                        }
                    }

                    for (int i = 1; i <= 5; i++)
                    {
                        if (IDover == butDifficulty[i].ID) { party.Dif = i - 3; Update(); }
                    }

                    for (int i = 1; i <= 6; i++)
                    {
                        if (IDover == butCombatSpeed[i].ID) { party.Spd = 160 - ((i - 1) * 20); Update(); }
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (IDover == butGraphicsQuality[i].ID) { QualitySettings.SetQualityLevel(i); GD.user.GraphicsQuality = i; Update(); }
                    }

                    // The portraits are reset before the layout flag changes and rebuilt after, so
                    // the new layout is drawn from scratch.
                    if (IDover == butCharInterface[1].ID) { Portraits.Reset(); party.SmallPortraits = false; Portraits.init(); Portraits.Update(); delayUpdate = true; }
                    if (IDover == butCharInterface[2].ID) { Portraits.Reset(); party.SmallPortraits = true; Portraits.init(); Portraits.Update();  delayUpdate = true; }

                    if (IDover == butFullscreen[0].ID) { Screen.fullScreen = true; delayUpdate = true; }
                    if (IDover == butFullscreen[1].ID) { Screen.fullScreen = false; delayUpdate = true; }

                    if (IDover == butRain[0].ID) { party.WeatherActive = true; delayUpdate = true; }
                    if (IDover == butRain[1].ID) { party.WeatherActive = false; delayUpdate = true; }

                    if (IDover == butDayCycle[0].ID) { party.DayNightCycleActive = true; delayUpdate = true; }
                    if (IDover == butDayCycle[1].ID) { party.DayNightCycleActive = false; delayUpdate = true; }

                    if (input.mc1 && IDover == butResetTutorial.ID) { FTutoWin.Reset(); }

                    // Clearing input.mc1 stops the same click from reaching anything handled after
                    // this; closing here also saves the party.
                    if (IDover == butClose.ID) { Win.visible = false; input.mc1 = false; party.Save(string.Empty); }
                }
                // The slidebars react while input.mb1 is set, and each change updates snd and the
                // percent labels at once.
                if (input.mb1)
                {
                    if (SlidebarOver == sldMusicVolume.ID) { snd.ChangeMusicVolume(sldMusicVolume.GetValueFromClick()); Update(); }
                    if (SlidebarOver == sldSoundVolume.ID) { snd.ChangeSoundVolume(sldSoundVolume.GetValueFromClick()); Update(); } 
                }

                // The space key hides the window without saving and consumes the key press.
                if (input.SpaceKey) { Win.visible = false; input.SpaceKey = false; }
        	}


            public static bool Visible()
            {
                return Win.visible;
            }

            /// <summary>
            /// Update runs on every change of visibility, so the colours match the current settings
            /// whenever the window is shown.
            /// </summary>
            public static void MakeVisible(bool vis)
            {
                if (Visible() == vis) return;

                Win.visible = vis;
                Update();
            }
	}
}
