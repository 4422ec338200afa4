using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using Xunit;
using Control = GTA.Control;

namespace FENLATO.Tests
{
    // One test for each feature of the mod, from the settings file to the sound key.
    public class JobTests : HostTest
    {
        [Fact]
        public void StartWritesTheDefaultSettingsFile()
        {
            Start();

            Assert.Single(ScriptHost.Scripts);
            // The keyboard values are System.Windows.Forms.Keys numbers (85 U, 70 F, 32 Space, 9
            // Tab), matching the keys the later tests press. The gamepad values are control ids
            // from the host's pad table, for example 231 RS, 232 DPad_Up, 227 RB and 226 LB.
            Assert.Equal(new[]
            {
                "[Settings]", "MouseSpeed=40", "ControlSpeed=6", "RotationSpeed=5", "AimSize=10",
                "[Keyboard]", "CallUFO=85", "Abduction=70", "Cannon=32", "UFOSpeed=9",
                "[Gamepad]", "CallUFO=231", "Abduction=232", "Cannon=233", "UFOSpeed=230", "Shoot=227", "Aim=226", "EnterExit=222"
            }, IniLines());
        }

        [Fact]
        public void FirstTickSpawnsTheFrozenSaucerWhichSpinsAndOffersEntry()
        {
            Start();
            Tick();

            // The player starts at the origin, so the saucer spawns 40 units straight above it,
            // frozen in the air.
            AssertNear(new Vector3(0, 0, 40), Ufo.Position);
            Assert.True(Ufo.FreezePosition);

            // After the spawn tick and two more, the yaw is 4 degrees, checked to three decimals.
            Tick(2);
            Assert.Equal(4, Ufo.Rotation.Z, 3);
            Assert.Equal("Press E to enter in UFO", ScriptHost.Subtitles.Last());
        }

        [Fact]
        public void CallMovesTheSaucerAboveThePlayer()
        {
            Start();
            Tick();
            Player.Position = new Vector3(100, 0, 0);

            // The call acts on the key press itself, so the subtitle is there before any tick. The
            // move shows after the next Tick, again 40 above the player, now at (100, 0, 0).
            Key(Keys.U);
            Assert.Equal("UFO Called", ScriptHost.Subtitles.Last());
            Tick();

            AssertNear(new Vector3(100, 0, 40), Ufo.Position);
        }

        [Fact]
        public void EnterHidesThePlayerUnderTheShipAndExitPutsItBack()
        {
            Start();
            Tick();
            Key(Keys.E);

            // Entering makes three cameras with only the first active. It also hides and freezes
            // two cardboard boxes and the player, and turns the player's collision off through
            // SET_ENTITY_COLLISION.
            Assert.Equal(3, World.Cameras.Count);
            Assert.Equal(new[] { true, false, false }, World.Cameras.Select(c => c.IsActive));
            Assert.Equal(2, Props("prop_cs_cardbox_01").Count(p => !p.IsVisible && p.FreezePosition));
            Assert.False(Player.IsVisible);
            Assert.True(Player.FreezePosition);
            Assert.Contains(Function.Calls, c => c.Key == Hash.SET_ENTITY_COLLISION && c.Value[0] == Player && (bool)c.Value[1] == false);

            // With the saucer at (20, 5, 60), one tick puts the hidden player 50 units below it,
            // at (20, 5, 10).
            Ufo.Position = new Vector3(20, 5, 60);
            Tick();
            AssertNear(new Vector3(20, 5, 10), Player.Position);

            // Leaving destroys all three cameras and deletes both boxes. It sets the player down
            // at z 2, visible, unfrozen and in control again.
            Key(Keys.E);
            Assert.All(World.Cameras, c => Assert.True(c.IsDestroyed));
            Assert.Empty(Props("prop_cs_cardbox_01"));
            AssertNear(new Vector3(20, 5, 2), Player.Position);
            Assert.True(Player.IsVisible);
            Assert.False(Player.FreezePosition);
            Assert.True(Game.Player.CanControlCharacter);
        }

        [Fact]
        public void DeleteRemovesTheSaucerAndTheNextTickSpawnsANewOne()
        {
            Start();
            Tick();
            // J deletes the saucer. With none left, the next tick spawns one 40 above the player's
            // new place.
            Key(Keys.J);
            Assert.Empty(Props("p_spinning_anus_s"));

            Player.Position = new Vector3(10, 0, 0);
            Tick();
            AssertNear(new Vector3(10, 0, 40), Ufo.Position);
        }

        [Fact]
        public void FlyingPushesAlongTheViewClimbsAndGoesFast()
        {
            StartInside();
            // Under the stub's rotation, where heading 0 faces +Y, a yaw of 90 turns the forward
            // axis (0, 1, 0) into (-1, 0, 0), so the push lands on -X.
            CamBase.Rotation = new Vector3(0, 0, 90);

            ScriptHost.Hold((int)Control.MoveUpOnly);
            Tick();
            ScriptHost.Release((int)Control.MoveUpOnly);
            // One tick of forward input gives a speed of 10. The tick after, with no input, leaves
            // 9 of it.
            AssertNear(new Vector3(-10, 0, 0), Ufo.Velocity);

            Tick();
            AssertNear(new Vector3(-9, 0, 0), Ufo.Velocity);

            // Holding Shift climbs: the upward velocity passes 9.9 within one tick.
            ScriptHost.HoldKey(Keys.ShiftKey);
            Tick();
            Assert.True(Ufo.Velocity.Z > 9.9f);
            ScriptHost.HeldKeys.Clear();

            // Tab switches to fast speed. From rest, one tick of forward input then gives 200
            // instead of 10.
            Key(Keys.Tab);
            Assert.Equal("Speed: Fast", ScriptHost.Subtitles.Last());
            Ufo.Velocity = Vector3.Zero;
            ScriptHost.Hold((int)Control.MoveUpOnly);
            Tick();
            AssertNear(new Vector3(-200, 0, 0), Ufo.Velocity);
        }

        [Fact]
        public void CamerasTurnCycleAimAndDrawTheReticle()
        {
            StartInside();
            // A full left look value of -1 turns the base camera's yaw to 20 in one tick.
            ScriptHost.Look[1] = -1;
            Tick();
            Assert.Equal(20, CamBase.Rotation.Z, 3);
            ScriptHost.Look[1] = 0;

            // The first NextCamera press only changes the first camera's offset, to (0, -80, 10).
            // The second press switches to the second camera. The third press returns to the first
            // camera with its offset at (0, -50, 10).
            ScriptHost.Press((int)Control.NextCamera);
            Tick();
            AssertNear(new Vector3(0, -80, 10), Cam(0).AttachOffset);
            Assert.False(ReticleDrawn());

            // The reticle shows from the frame after the switch.
            ScriptHost.Press((int)Control.NextCamera);
            Tick(2);
            Assert.True(Cam(1).IsActive);
            Assert.False(Cam(0).IsActive);
            Assert.True(ReticleDrawn());

            ScriptHost.Press((int)Control.NextCamera);
            Tick();
            Assert.True(Cam(0).IsActive);
            Assert.False(Cam(1).IsActive);
            AssertNear(new Vector3(0, -50, 10), Cam(0).AttachOffset);

            // Holding Aim activates the third camera and shows the reticle after two ticks;
            // releasing it turns that camera off after one tick.
            ScriptHost.Hold((int)Control.Aim);
            Tick(2);
            Assert.True(Cam(2).IsActive);
            Assert.True(ReticleDrawn());
            ScriptHost.Release((int)Control.Aim);
            Tick();
            Assert.False(Cam(2).IsActive);
        }

        [Fact]
        public void ShotsSpeedUpAlongTheViewAndExplodePast400Units()
        {
            StartInside();
            // Two ticks with Attack held leave two hidden shots.
            ScriptHost.Hold((int)Control.Attack);
            Tick(2);
            ScriptHost.Release((int)Control.Attack);
            Prop[] shots = Props(Rocket);
            Assert.Equal(2, shots.Length);
            Assert.All(shots, s => Assert.False(s.IsVisible));

            // The first shot listed moves at 1000 along +Y (the view at heading 0) and the second
            // at 500.
            Tick();
            AssertNear(new Vector3(0, 1000, 0), shots[0].Velocity);
            AssertNear(new Vector3(0, 500, 0), shots[1].Velocity);

            // Within 15 more ticks both shots have passed 400 units from the saucer, been removed
            // and left blasts of radius 30.
            Tick(15);
            Assert.Empty(Props(Rocket));
            Assert.Equal(2, World.Explosions.Count);
            Assert.All(World.Explosions, x => Assert.True(x.Radius == 30 && x.Position.DistanceTo(Ufo.Position) > 400));
        }

        [Fact]
        public void AbductionHoldsThePlayerDrawsTheBeamAndLiftsWhatIsNear()
        {
            StartInside();
            // The ped and the car 5 units away are lifted while the ped 50 away is not, so the
            // beam's reach lies between those distances.
            Ped near = new Ped(new Vector3(5, 0, 0));
            Ped far = new Ped(new Vector3(50, 0, 0));
            Vehicle car = new Vehicle(new Vector3(0, 5, 0));

            Key(Keys.F);
            Tick();
            Assert.True(Drawn("Abduction Mode"));
            Assert.Contains(Function.Calls, c => c.Key == Hash.DRAW_SPOT_LIGHT);
            AssertNear(new Vector3(0, 0, 10), Player.Position);
            Assert.True(near.Velocity.Z > 0 && car.Velocity.Z > 0);
            Assert.Equal(0, far.Velocity.Z);

            // In water, the player is held at the water height, 3, instead of at 10.
            Player.IsInWater = true;
            World.WaterHeight = 3;
            Tick();
            AssertNear(new Vector3(0, 0, 3), Player.Position);
        }

        [Fact]
        public void CannonDropsABeamThenKillsWhatIsWithin100Units()
        {
            StartInside();
            // The ped at 50 and the car at 60 lie inside the cannon's 100-unit blast; the ped at
            // 150 lies outside it.
            Ped near = new Ped(new Vector3(50, 0, 0));
            Ped far = new Ped(new Vector3(150, 0, 0));
            Vehicle car = new Vehicle(new Vector3(0, 60, 0));

            Key(Keys.Space);
            Prop beam = Props(Rocket).Single();
            Assert.False(beam.IsVisible);
            Assert.Contains(Function.Calls, c => c.Key == Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY && c.Value[1] == beam);
            // Each tick lowers the falling beam, and nothing explodes yet.
            float start = beam.Position.Z;
            Tick();
            Assert.True(beam.Position.Z < start);
            Assert.Empty(World.Explosions);

            // After ten more ticks a single blast of radius 100 sits at (0, 0, -1), just under the
            // stub's flat ground at 0, and the beam is gone.
            Tick(10);
            Explosion blast = World.Explosions.Single();
            Assert.Equal(100, blast.Radius);
            AssertNear(new Vector3(0, 0, -1), blast.Position);
            Assert.Empty(Props(Rocket));
            Assert.True(near.IsDead && car.IsDead);
            Assert.False(far.IsDead);
        }

        [Fact]
        public void SettingsMenuChangesAValueAndWritesItAtOnce()
        {
            Start();
            Tick();
            Key(Keys.F11);
            Tick();
            Assert.True(Drawn("Mouse Sensitivity: 40"));

            // Each change is written to the settings file at once, before any tick. NumPad6 raises
            // MouseSpeed from 40 to 45; NumPad2 then NumPad4 lowers ControlSpeed from 6 to 4.
            Key(Keys.NumPad6);
            Assert.Contains("MouseSpeed=45", IniLines());
            Key(Keys.NumPad2, Keys.NumPad4);
            Assert.Contains("ControlSpeed=4", IniLines());
            Tick();
            Assert.True(Drawn("Mouse Sensitivity: 45"));
            Assert.True(Drawn("Gamepad Sensitivity: 4"));

            // NumPad0 closes the menu, so the next frame draws no Settings text.
            Key(Keys.NumPad0);
            Tick();
            Assert.False(Drawn("Settings"));
        }

        [Fact]
        public void KeyboardEditorRebindsAKeyAndStopsTime()
        {
            Start();
            Tick();
            // From the open menu, three NumPad8 presses and a NumPad5 open the keyboard editor,
            // which holds the time scale at 0.
            Key(Keys.F11, Keys.NumPad8, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5);
            Tick();
            Assert.True(Drawn("Keyboard Change"));
            Assert.Equal(0, Game.TimeScale);

            // NumPad5 then G binds G, key number 71, to Abduction in place of F (70).
            Key(Keys.NumPad5, Keys.G);
            Assert.Contains("Abduction=71", IniLines());
            Tick();
            Assert.True(Drawn("Abduction: G"));

            // NumPad0 returns to the settings menu and sets the time scale back to 1.
            Key(Keys.NumPad0);
            Tick();
            Assert.True(Drawn("Settings"));
            Assert.Equal(1, Game.TimeScale);
        }

        [Fact]
        public void GamepadEditorTakesTheNextButtonJustPressed()
        {
            Start();
            Tick();
            // Two NumPad8 and two NumPad5 presses open the gamepad editor instead.
            Key(Keys.F11, Keys.NumPad8, Keys.NumPad8, Keys.NumPad5, Keys.NumPad5);
            Tick();
            Assert.True(Drawn("Gamepad Change"));

            // Control id 224 is X in the host's pad table. It is stored on the tick that sees the
            // press and shown as X on the frame after.
            ScriptHost.Press(224);
            Tick();
            Assert.Contains("Abduction=224", IniLines());
            Tick();
            Assert.True(Drawn("Abduction: X"));
        }

        [Fact]
        public void SoundKeyPlaysTheShotSound()
        {
            Start();
            // T plays Tiro.wav from the scripts folder under the game folder straight away, and it
            // is the only sound.
            Key(Keys.T);
            Assert.Equal(Application.StartupPath + @"\scripts\Tiro.wav", ScriptHost.Sounds.Single());
        }
    }
}
