/*
 * Feeds key presses, gamepad controls and look input into the mod through the HostTest harness,
 * ticks it, and checks the result. Each test reads its outcome from drawn text, subtitles, the INI
 * lines, cameras, props or explosions. Menu tests rely on a fixed path: F11 opens the menu,
 * NumPad8 and NumPad2 move the selection, NumPad5 picks a row, NumPad4 and NumPad6 change a value,
 * and NumPad0 goes back. Settings survive a restart only because each change is written straight
 * to the INI file that Start reads.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using Xunit;
using Control = GTA.Control;

namespace FENLATO.Tests
{
    // The rules and branches behind the mod's features.
    public class RuleTests : HostTest
    {
        /// <summary>
        /// The text drawn while a key editor waits for input; its absence shows that the editor has
        /// closed.
        /// </summary>
        const string KeyPrompt = "Press a Key to Change or Backspace to Cancel";

        [Fact]
        public void SecondStartReadsBackChangedSettings()
        {
            Start();
            Tick();
            // NumPad6 raises MouseSpeed from its default of 40 by one step of 5, to 45. The next
            // keys open the keyboard menu, pick its first row and bind G.
            Key(Keys.F11, Keys.NumPad6);
            Key(Keys.NumPad8, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5, Keys.NumPad5, Keys.G);

            // Reset clears the loaded scripts, so the second Start has to read everything back
            // from the INI file.
            ScriptHost.Reset();
            Start();
            Tick();
            Key(Keys.F11);
            Tick();
            Assert.True(Drawn("Mouse Sensitivity: 45"));
            Key(Keys.NumPad8, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5);
            Tick();
            Assert.True(Drawn("Abduction: G"));
        }

        [Fact]
        public void FileWithEmptyMouseSpeedOrANonNumberIsRewrittenWithDefaults()
        {
            // An empty MouseSpeed makes the whole file invalid, so every entry is rewritten,
            // including the valid ControlSpeed=12, which becomes 6.
            File.WriteAllLines(IniPath, new[] { "[Settings]", "MouseSpeed=", "ControlSpeed=12" });
            Start();

            Assert.Contains("MouseSpeed=40", IniLines());
            Assert.Contains("ControlSpeed=6", IniLines());
            Assert.DoesNotContain("ControlSpeed=12", IniLines());

            // MouseSpeed is there, a later entry is not a number: the script still loads.
            ScriptHost.Reset();
            File.WriteAllLines(IniPath, new[] { "[Settings]", "MouseSpeed=55", "ControlSpeed=abc" });
            Start();

            Assert.Single(ScriptHost.Scripts);
            // The valid MouseSpeed=55 is also reset to 40, which shows that one bad entry rewrites
            // all the defaults rather than only the bad one.
            Assert.Contains("MouseSpeed=40", IniLines());
            Assert.Contains("ControlSpeed=6", IniLines());
            Assert.Contains("EnterExit=222", IniLines());
        }

        [Fact]
        public void IniWriteReplacesOrAddsOneLineAndKeepsTheRest()
        {
            string path = Path.Combine(Path.GetTempPath(), "ufo-tests.ini");
            File.WriteAllLines(path, new[] { "; notes", "[Other]", "MouseSpeed=1", "", "[Settings]", "MouseSpeed=40", "AimSize = 10", "", "[Keyboard]", "CallUFO=85" });
            INI.IniFile ini = new INI.IniFile(path);

            // Only [Settings] changes to 45; the MouseSpeed line under [Other] keeps its value of
            // 1.
            ini.IniWriteValue("Settings", "MouseSpeed", "45");
            // The section name matches without regard to case. The new key goes at the end of
            // [Settings], before its blank line.
            ini.IniWriteValue("settings", "RotationSpeed", "5");
            // A section that does not exist is added at the end of the file, together with its
            // key.
            ini.IniWriteValue("Gamepad", "Aim", "226");

            Assert.Equal(new[] { "; notes", "[Other]", "MouseSpeed=1", "", "[Settings]", "MouseSpeed=45", "AimSize = 10", "RotationSpeed=5", "", "[Keyboard]", "CallUFO=85", "[Gamepad]", "Aim=226" },
                File.ReadAllLines(path));
            // Spaces around "=" are trimmed when reading. A key from another section, a missing
            // section and a missing file all read back as an empty string.
            Assert.Equal("10", ini.IniReadValue("Settings", "AimSize"));
            Assert.Equal("", ini.IniReadValue("Settings", "CallUFO"));
            Assert.Equal("", ini.IniReadValue("Missing", "MouseSpeed"));
            Assert.Equal("", new INI.IniFile(path + ".missing").IniReadValue("Settings", "MouseSpeed"));
        }

        [Fact]
        public void PromptNeedsRangeAndNamesTheGamepadButtonAndSpinSlowsInAnEditor()
        {
            Start();
            ScriptHost.UsingKeyboard = false;
            // With the gamepad active and the player in range, the entry prompt names the gamepad
            // button.
            Tick(3);
            Assert.Equal("Press Y to enter in UFO", ScriptHost.Subtitles.Last());

            // At 70 units the player is out of range, so no prompt is shown.
            Player.Position = new Vector3(70, 0, 0);
            ScriptHost.Subtitles.Clear();
            Tick();
            Assert.Empty(ScriptHost.Subtitles);

            Key(Keys.F11, Keys.NumPad8, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5);
            float heading = Ufo.Rotation.Z;
            Tick();
            // With the editor open, the heading grows by only 0.1 per tick.
            Assert.Equal(heading + 0.1f, Ufo.Rotation.Z, 3);
        }

        [Fact]
        public void CallKeyNeedsDistanceButTheGamepadCallsAtAnyDistance()
        {
            Start();
            Tick();
            Player.Position = new Vector3(30, 0, 0);
            // At 30 units the U key does not call the UFO, yet gamepad control 231 does at the
            // same distance.
            Key(Keys.U);
            Assert.DoesNotContain("UFO Called", ScriptHost.Subtitles);

            ScriptHost.UsingKeyboard = false;
            ScriptHost.Press(231);
            Tick();
            Assert.Contains("UFO Called", ScriptHost.Subtitles);
            Tick();
            // One tick after the call, the ship sits 40 units above the player.
            AssertNear(new Vector3(30, 0, 40), Ufo.Position);
        }

        [Fact]
        public void EnterNeedsRangeTheGamepadButtonEntersAndLeavesAndDeleteWaitsOutside()
        {
            Start();
            Tick();
            Player.Position = new Vector3(70, 0, 0);
            Key(Keys.E);
            Assert.Empty(World.Cameras);

            Player.Position = Vector3.Zero;
            ScriptHost.UsingKeyboard = false;
            ScriptHost.Press(222);
            Tick();
            // Entering creates three cameras. Leaving destroys all of them and puts the player at
            // ground level, z = 2.
            Assert.Equal(3, World.Cameras.Count);
            Key(Keys.J);
            Assert.Single(Props("p_spinning_anus_s"));

            // Above 411 units the player is held at the ship instead of over the ground.
            Ufo.Position = new Vector3(0, 0, 500);
            Tick(2);
            AssertNear(new Vector3(0, 0, 500), Player.Position);

            ScriptHost.Press(222);
            Tick();
            Assert.All(World.Cameras, c => Assert.True(c.IsDestroyed));
            AssertNear(new Vector3(0, 0, 2), Player.Position);
        }

        [Fact]
        public void AbductionForcesNormalSpeedAndRefusesFast()
        {
            StartInside();
            // Tab switches the ship to fast, and F then starts abduction.
            Key(Keys.Tab);
            Key(Keys.F);
            Tick();

            // A ship still fast would answer Tab with "Speed: Normal".
            Key(Keys.Tab);
            // The second Tab is refused, so only one speed subtitle appears.
            Assert.Equal(new[] { "Speed: Fast" }, ScriptHost.Subtitles.Where(s => s.StartsWith("Speed")));
            Ufo.Velocity = Vector3.Zero;
            ScriptHost.Hold((int)Control.MoveUpOnly);
            Tick();
            // A held move-up input gives a velocity of 10 on Y, which is the normal speed.
            AssertNear(new Vector3(0, 10, 0), Ufo.Velocity);
        }

        [Fact]
        public void AbductionDoesNothingHigherThan250AboveGround()
        {
            StartInside();
            Ped near = new Ped(new Vector3(5, 0, 0));
            Ufo.Position = new Vector3(0, 0, 300);
            Key(Keys.F);
            Tick();

            Assert.False(Drawn("Abduction Mode"));
            // At 300 units the abduction does not start, and the nearby ped gets no lift.
            Assert.Equal(0, near.Velocity.Z);
        }

        [Fact]
        public void PitchIsSnappedBackInsideEachCameraRangeAndTheViewStillTurns()
        {
            StartInside();
            // Chase camera: 20, 40, 60, 80, then 70.
            ScriptHost.Look[2] = -1;
            // Each tick of look input -1 adds 20 degrees of pitch. The fifth tick brings the pitch
            // back inside the limit of 70.
            Tick(5);
            Assert.Equal(70, CamBase.Rotation.X, 3);
            ScriptHost.Look[2] = 0;
            ScriptHost.Look[1] = -1;
            Tick();
            // One tick of side look input turns Z by 20 degrees while the pitch stays held.
            Assert.Equal(20, CamBase.Rotation.Z, 3);

            // Down to exactly -70, past it, then back to -70.
            ScriptHost.Look[1] = 0;
            ScriptHost.Look[2] = 1;
            Tick(9);
            // Starting from 70, seven ticks of -20 reach -70 exactly. The next tick goes past it
            // and the last one snaps back.
            Assert.Equal(-70, CamBase.Rotation.X, 3);

            // Down-look camera: -90 is snapped to -79.9, and 20.1 to 2.9.
            ScriptHost.Look[2] = 0;
            // Two NextCamera presses, each followed by its own tick, select the down-look camera.
            ScriptHost.Press((int)Control.NextCamera);
            Tick();
            ScriptHost.Press((int)Control.NextCamera);
            Tick();
            ScriptHost.Look[2] = 1;
            Tick(2);
            Assert.Equal(-79.9, CamBase.Rotation.X, 3);
            ScriptHost.Look[2] = -1;
            Tick(6);
            Assert.Equal(2.9, CamBase.Rotation.X, 3);
        }

        // The first shot explodes while a second one flies: the second keeps its own direction and
        // effect. Look input 1 for three ticks pitches the view 60 degrees down.
        [Theory]
        [InlineData(1f, -1f, 80f)]
        [InlineData(0f, -0.25f, 30f)]
        public void AShotThatExplodesLeavesTheOtherShotsAligned(float aim, float turn, float radius)
        {
            StartInside();
            ScriptHost.Look[2] = aim;
            Tick(3);
            ScriptHost.Look[2] = 0;
            ScriptHost.Press((int)Control.Attack);
            Tick();
            ScriptHost.Look[2] = turn;
            ScriptHost.Press((int)Control.Attack);
            Tick();
            ScriptHost.Look[2] = 0;
            // The rocket list is read in firing order, so index 0 is the shot that explodes first.
            Prop first = Props(Rocket)[0], second = Props(Rocket)[1];
            Tick();
            Vector3 heading = second.Velocity;
            heading.Normalize();

            // Ticks continue until the first explosion, for at most 30 ticks. The radius then
            // depends on the pitch from the test data: 80 after pitching 60 degrees down, 30 when
            // level.
            for (int i = 0; i < 30 && World.Explosions.Count == 0; i++)
            {
                Tick();
            }
            Assert.Equal(radius, World.Explosions.Single().Radius);
            Assert.DoesNotContain(first, World.Entities);
            Tick(2);
            Vector3 now = second.Velocity;
            now.Normalize();
            // Only Y and Z of the second rocket's direction are compared; X is not checked.
            Assert.Equal(heading.Y, now.Y, 4);
            Assert.Equal(heading.Z, now.Z, 4);

            Tick(30);
            Assert.Equal(2, World.Explosions.Count);
            Assert.Empty(Props(Rocket));
            // Two distinct particle handles are stopped, one for each rocket's effect.
            Assert.Equal(2, Function.Calls.Where(c => c.Key == Hash.STOP_PARTICLE_FX_LOOPED).Select(c => c.Value[0]).Distinct().Count());
        }

        [Fact]
        public void OnlyOneCannonShotAtATime()
        {
            StartInside();
            // A second Space press while a rocket flies is ignored.
            Key(Keys.Space, Keys.Space);
            Assert.Single(Props(Rocket));

            Tick(10);
            Assert.Single(World.Explosions);
            // Once the explosion has happened, Space fires again.
            Key(Keys.Space);
            Assert.Single(Props(Rocket));
        }

        [Fact]
        public void EachSettingMovesByItsStepWithinItsBounds()
        {
            Start();
            Tick();
            Key(Keys.F11);
            // Each row holds a name, the value after one NumPad4 press, the lower bound and the
            // upper bound. For example, MouseSpeed goes 40 → 35, and 30 presses each way pin it at
            // 5 and at 100.
            string[][] rows =
            {
                new[] { "MouseSpeed", "35", "5", "100" },
                new[] { "ControlSpeed", "4", "2", "20" },
                new[] { "RotationSpeed", "4", "0", "10" },
                new[] { "AimSize", "8", "0", "20" }
            };
            foreach (string[] row in rows)
            {
                Key(Keys.NumPad4);
                Assert.Contains(row[0] + "=" + row[1], IniLines());
                for (int i = 0; i < 30; i++)
                {
                    Key(Keys.NumPad4);
                }
                Assert.Contains(row[0] + "=" + row[2], IniLines());
                for (int i = 0; i < 30; i++)
                {
                    Key(Keys.NumPad6);
                }
                Assert.Contains(row[0] + "=" + row[3], IniLines());
                // NumPad2 moves the selection to the next setting for the next row.
                Key(Keys.NumPad2);
            }
        }

        [Fact]
        public void SelectionWrapsAtBothEndsInEachMenu()
        {
            Start();
            Tick();
            Key(Keys.F11);
            // The last row's position differs between the main menu, the keyboard menu and the
            // gamepad menu.
            AssertWraps(180);
            Key(Keys.NumPad8, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5);
            AssertWraps(120);
            // NumPad0 leaves the keyboard menu, and the keys after it open the gamepad menu.
            Key(Keys.NumPad0, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5);
            AssertWraps(210);
        }

        static void AssertWraps(int lastRow)
        {
            // From row 0, moving up wraps to the last row, and moving down from there wraps back
            // to 0.
            Key(Keys.NumPad8);
            Tick();
            Assert.Equal(lastRow, SelectedRow());
            Key(Keys.NumPad2);
            Tick();
            Assert.Equal(0, SelectedRow());
        }

        [Fact]
        public void RestoreDefaultsInEachMenu()
        {
            Start();
            Tick();
            // NumPad8 wraps to the last row, which restores the defaults, so 45 goes back to 40.
            Key(Keys.F11, Keys.NumPad6, Keys.NumPad8, Keys.NumPad5);
            Assert.Contains("MouseSpeed=40", IniLines());

            Key(Keys.NumPad8, Keys.NumPad8, Keys.NumPad5, Keys.NumPad5, Keys.G);
            // The keyboard binding stores the key code, so G is saved as 71 and the default F as
            // 70.
            Assert.Contains("Abduction=71", IniLines());
            Key(Keys.NumPad8, Keys.NumPad5);
            Assert.Contains("Abduction=70", IniLines());

            Key(Keys.NumPad0, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5, Keys.NumPad5);
            ScriptHost.Press(224);
            Tick();
            Assert.Contains("Abduction=224", IniLines());
            Key(Keys.NumPad8, Keys.NumPad5);
            // Restoring the gamepad menu gives 232, which replaces the 224 bound just before.
            Assert.Contains("Abduction=232", IniLines());
        }

        [Fact]
        public void KeyboardEditorIgnoresReservedKeysAndBackspaceCancels()
        {
            Start();
            Tick();
            Key(Keys.F11, Keys.NumPad8, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5, Keys.NumPad5);
            // W, Shift and NumPad0 are ignored, so the prompt stays and the INI line does not
            // change.
            Key(Keys.W, Keys.ShiftKey, Keys.NumPad0);
            Tick();
            Assert.True(Drawn(KeyPrompt));
            Assert.Contains("Abduction=70", IniLines());

            // Backspace closes the prompt first, so the following G binds nothing.
            Key(Keys.Back, Keys.G);
            Tick();
            Assert.False(Drawn(KeyPrompt));
            Assert.True(Drawn("Abduction: F"));
            Assert.Contains("Abduction=70", IniLines());
        }

        [Fact]
        public void GamepadEditorIgnoresAButtonPressedWithAReservedControl()
        {
            Start();
            Tick();
            Key(Keys.F11, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5, Keys.NumPad5);
            ScriptHost.Press(224);
            // A button that comes in the same tick as a reserved control is not bound.
            ScriptHost.Press((int)Control.FrontendPause);
            Tick();
            Assert.Contains("Abduction=232", IniLines());

            ScriptHost.Press(224);
            Tick();
            Assert.Contains("Abduction=224", IniLines());
        }
    }
}
