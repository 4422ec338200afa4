// Stand-in for GTA V's script loader, not the real one: it creates each GTA.Script of a mod, holds
// the keyboard and gamepad input, and runs the ticks. Both the host program (Program.cs) and the
// tests drive the mod through it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA.Native;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;

        public int Interval { get; set; }

        public static void Wait(int ms)
        {
        }

        internal void RaiseTick()
        {
            if (Tick != null) Tick(this, EventArgs.Empty);
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            if (KeyDown != null) KeyDown(this, e);
        }
    }

    public static class ScriptHost
    {
        public const float FrameTime = 1 / 30f;
        public static readonly List<Script> Scripts = new List<Script>();
        public static readonly List<KeyValuePair<UIElement, Point>> Frame = new List<KeyValuePair<UIElement, Point>>();
        public static readonly List<string> Subtitles = new List<string>();
        public static readonly List<string> Sounds = new List<string>();
        public static readonly HashSet<Keys> HeldKeys = new HashSet<Keys>();
        // Look input by control id: 1 is LookLeftRight, 2 is LookUpDown.
        public static readonly Dictionary<int, float> Look = new Dictionary<int, float>();
        public static bool UsingKeyboard;
        static readonly HashSet<int> down = new HashSet<int>(), wasDown = new HashSet<int>(), oneTick = new HashSet<int>();

        // A fresh world: the player on the ground, no input, no scripts.
        public static void Reset()
        {
            foreach (System.Collections.IList list in new System.Collections.IList[] { Scripts, Frame, Subtitles, Sounds, World.Entities, World.Cameras, World.Explosions, Function.Calls })
            {
                list.Clear();
            }
            HeldKeys.Clear();
            Look.Clear();
            down.Clear();
            wasDown.Clear();
            oneTick.Clear();
            UsingKeyboard = true;
            World.WaterHeight = 0;
            Game.TimeScale = 1;
            Game.Player = new Player();
        }

        // Makes the game folder's scripts folder, then creates each script of the mod.
        public static void Start(Assembly mod)
        {
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "scripts"));
            foreach (Type type in mod.GetTypes().Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract))
            {
                Scripts.Add((Script)Activator.CreateInstance(type));
            }
        }

        public static void KeyDown(Keys key)
        {
            foreach (Script script in Scripts)
            {
                script.RaiseKeyDown(new KeyEventArgs(key));
            }
        }

        public static void HoldKey(Keys key)
        {
            HeldKeys.Add(key);
            KeyDown(key);
        }

        // Controls and gamepad buttons share one id space.
        public static void Press(int control)
        {
            down.Add(control);
            oneTick.Add(control);
        }

        public static void Hold(int control)
        {
            down.Add(control);
        }

        public static void Release(int control)
        {
            down.Remove(control);
        }

        public static bool IsDown(int control)
        {
            return down.Contains(control);
        }

        // A control is just pressed on the first tick it is down.
        public static bool IsJustDown(int control)
        {
            return down.Contains(control) && !wasDown.Contains(control);
        }

        public static void Tick()
        {
            Frame.Clear();
            foreach (Script script in Scripts)
            {
                script.RaiseTick();
            }
            World.Step(FrameTime);
            // A press for one tick is up again on the next one.
            down.ExceptWith(oneTick);
            oneTick.Clear();
            wasDown.Clear();
            wasDown.UnionWith(down);
        }
    }
}
