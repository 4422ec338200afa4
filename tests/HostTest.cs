using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using Xunit;

// The stand-in's world is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENLATO.Tests
{
    // Each test starts from a fresh world and no settings file, and drives the mod through the same
    // ScriptHost calls as the host program.
    public abstract class HostTest
    {
        protected static readonly string IniPath = Path.Combine(Application.StartupPath, "scripts", "FENLATO.ini");
        protected const string Rocket = "w_lr_homing_rocket";

        protected HostTest()
        {
            ScriptHost.Reset();
            Directory.CreateDirectory(Path.GetDirectoryName(IniPath));
            File.Delete(IniPath);
        }

        protected static void Start()
        {
            ScriptHost.Start(typeof(UFO).Assembly);
        }

        // Starts the mod, spawns the saucer above the player and enters it.
        protected static void StartInside()
        {
            Start();
            Tick();
            Key(Keys.E);
            Tick();
        }

        protected static void Tick(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                ScriptHost.Tick();
            }
        }

        protected static void Key(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                ScriptHost.KeyDown(key);
            }
        }

        protected static Ped Player { get { return Game.Player.Character; } }

        protected static Prop[] Props(string model)
        {
            return World.Entities.OfType<Prop>().Where(p => p.Model == model).ToArray();
        }

        protected static Prop Ufo { get { return Props("p_spinning_anus_s").Single(); } }

        // EnterUFO makes CamBase before UfoBase.
        protected static Prop CamBase { get { return Props("prop_cs_cardbox_01")[0]; } }

        // EnterUFO makes the chase, down-look and aim cameras in this order.
        protected static Camera Cam(int index)
        {
            return World.Cameras[index];
        }

        protected static bool Drawn(string caption)
        {
            return ScriptHost.Frame.Any(d => d.Key is UIText && ((UIText)d.Key).Caption == caption);
        }

        protected static bool ReticleDrawn()
        {
            return ScriptHost.Frame.Any(d => d.Key is UIRectangle && d.Value == new System.Drawing.Point(635, 355) && ((UIRectangle)d.Key).Size.Width == 10);
        }

        // The row of the menu selection, from where the last frame drew it.
        protected static int SelectedRow()
        {
            return ScriptHost.Frame.Single(d => d.Key.Color == System.Drawing.Color.ForestGreen).Value.Y - 151;
        }

        protected static string[] IniLines()
        {
            return File.ReadAllLines(IniPath);
        }

        protected static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True(expected.DistanceTo(actual) < 0.05f, "expected " + expected + ", got " + actual);
        }
    }
}
