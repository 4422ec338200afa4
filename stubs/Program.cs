// The stand-in's start, not the real game: loads the built mod given as the first argument, creates
// its scripts and reads commands from standard input, one a line (see the README). It prints
// subtitles, sounds and explosions as they happen, what the last frame drew after a run of ticks,
// and the whole state on request.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GTA
{
    static class Program
    {
        // Gamepad buttons by name, with the game's control ids.
        static readonly Dictionary<string, int> pad = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "A", 223 }, { "B", 225 }, { "X", 224 }, { "Y", 222 }, { "LB", 226 }, { "RB", 227 }, { "LT", 228 }, { "RT", 229 },
            { "LS", 230 }, { "RS", 231 }, { "Select", 236 }, { "DPad_Up", 232 }, { "DPad_Down", 233 }, { "DPad_Left", 234 }, { "DPad_Right", 235 }
        };
        static int subtitles, sounds, explosions;

        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ScriptHookVDotNet2.exe path/to/mod.dll");
                return 2;
            }
            ScriptHost.Reset();
            // Scripts come from the one assembly named on the command line and are created at
            // once, whereas ScriptHookVDotNet finds scripts in the game's scripts folder.
            ScriptHost.Start(Assembly.LoadFrom(args[0]));
            Console.WriteLine("loaded {0} script(s); game folder {1}", ScriptHost.Scripts.Count, Application.StartupPath);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                try
                {
                    Run(w);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("? {0}: {1}", line, e.Message);
                }
                Report();
            }
            return 0;
        }

        static void Run(string[] w)
        {
            switch (w[0])
            {
                case "key": ScriptHost.KeyDown(Key(w[1])); break;
                case "keyhold": ScriptHost.HoldKey(Key(w[1])); break;
                case "keyrelease": ScriptHost.HeldKeys.Remove(Key(w[1])); break;
                case "press": ScriptHost.Press(ControlId(w[1])); break;
                case "hold": ScriptHost.Hold(ControlId(w[1])); break;
                case "release": ScriptHost.Release(ControlId(w[1])); break;
                case "look":
                    ScriptHost.Look[1] = Number(w[1]);
                    ScriptHost.Look[2] = Number(w[2]);
                    break;
                case "keyboard": ScriptHost.UsingKeyboard = true; break;
                case "gamepad": ScriptHost.UsingKeyboard = false; break;
                case "ped": new Ped(Position(w)); break;
                case "vehicle": new Vehicle(Position(w)); break;
                case "player": Game.Player.Character.Position = Position(w); break;
                case "water":
                    Game.Player.Character.IsInWater = true;
                    World.WaterHeight = Number(w[1]);
                    break;
                case "tick":
                    int n = w.Length > 1 ? int.Parse(w[1]) : 1;
                    for (int i = 0; i < n; i++)
                    {
                        ScriptHost.Tick();
                        Report();
                    }
                    PrintFrame();
                    break;
                case "state": PrintState(); break;
                default: throw new ArgumentException("unknown command");
            }
        }

        static Keys Key(string name)
        {
            return (Keys)Enum.Parse(typeof(Keys), name, true);
        }

        static int ControlId(string name)
        {
            int id;
            Control control;
            if (pad.TryGetValue(name, out id)) return id;
            if (Enum.TryParse(name, true, out control)) return (int)control;
            return int.Parse(name);
        }

        static float Number(string s)
        {
            return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }

        static Math.Vector3 Position(string[] w)
        {
            return new Math.Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
        }

        // Prints what happened since the last report.
        static void Report()
        {
            for (; subtitles < ScriptHost.Subtitles.Count; subtitles++)
            {
                if (subtitles == 0 || ScriptHost.Subtitles[subtitles] != ScriptHost.Subtitles[subtitles - 1])
                    Console.WriteLine("subtitle: {0}", ScriptHost.Subtitles[subtitles]);
            }
            for (; sounds < ScriptHost.Sounds.Count; sounds++)
            {
                Console.WriteLine("sound: {0}", ScriptHost.Sounds[sounds]);
            }
            for (; explosions < World.Explosions.Count; explosions++)
            {
                Explosion x = World.Explosions[explosions];
                Console.WriteLine("explosion: type {0} at {1} radius {2}", x.Type, x.Position, x.Radius);
            }
        }

        static void PrintFrame()
        {
            Console.WriteLine("frame:");
            foreach (KeyValuePair<UIElement, Point> d in ScriptHost.Frame)
            {
                UIText text = d.Key as UIText;
                if (text != null)
                    Console.WriteLine("  text \"{0}\" at ({1}, {2})", text.Caption, d.Value.X, d.Value.Y);
                else
                    Console.WriteLine("  rectangle {0}x{1} at ({2}, {3}) {4}", ((UIRectangle)d.Key).Size.Width, ((UIRectangle)d.Key).Size.Height, d.Value.X, d.Value.Y, d.Key.Color.Name);
            }
        }

        static void PrintState()
        {
            Player player = Game.Player;
            Console.WriteLine("time scale {0}; player entity {1}, control {2}, in water {3}", Game.TimeScale, player.Character.Handle, player.CanControlCharacter, player.Character.IsInWater);
            foreach (Entity e in World.Entities)
            {
                Console.WriteLine("entity {0} {1} {2} at {3} rotation {4} velocity {5} frozen {6} visible {7} dead {8}",
                    e.Handle, e.GetType().Name.ToLower(), e.Model, e.Position, e.Rotation, e.Velocity, e.FreezePosition, e.IsVisible, e.IsDead);
            }
            for (int i = 0; i < World.Cameras.Count; i++)
            {
                Camera c = World.Cameras[i];
                Console.WriteLine("camera {0} active {1} destroyed {2} rotation {3} attached to {4} offset {5} points at {6}", i + 1, c.IsActive, c.IsDestroyed, c.Rotation,
                    c.AttachedTo == null ? "-" : c.AttachedTo.Handle.ToString(), c.AttachOffset, c.PointedAt == null ? "-" : c.PointedAt.Handle.ToString());
            }
        }
    }
}
