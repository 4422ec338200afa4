// Stand-in for GTA V's ScriptHookVDotNet v2 API, not the real library: the world (flat ground at
// height 0, no gravity), the game's input and time scale, and the screen, which records what each
// frame draws. ScriptHost (ScriptHost.cs) fills the input and runs the ticks.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GTA.Math;

namespace GTA
{
    public enum Control
    {
        NextCamera = 0,
        Attack = 24,
        Aim = 25,
        MoveUpOnly = 32,
        MoveDownOnly = 33,
        MoveLeftOnly = 34,
        MoveRightOnly = 35,
        FrontendPause = 199,
        ScriptLT = 228,
        ScriptRT = 229,
        ScriptPadLeft = 234
    }

    public enum ExplosionType
    {
    }

    public enum Font
    {
        ChaletLondon,
        HouseScript,
        ChaletComprimeCologne
    }

    public sealed class Explosion
    {
        public Vector3 Position;
        public int Type;
        public float Radius;
    }

    public static class World
    {
        public static readonly List<Entity> Entities = new List<Entity>();
        public static readonly List<Camera> Cameras = new List<Camera>();
        public static readonly List<Explosion> Explosions = new List<Explosion>();
        public static float WaterHeight;

        public static Camera CreateCamera(Vector3 position, Vector3 rotation, float fov)
        {
            // Position and fov are ignored and the camera keeps only its rotation, whereas the
            // game places the camera at that position with that field of view.
            return new Camera(rotation);
        }

        public static Prop CreateProp(string model, Vector3 position, Vector3 rotation, bool dynamic, bool placeOnGround)
        {
            // Both flags are ignored, so the prop stays exactly at the given position, while the
            // game can place it on the ground.
            return new Prop(model, position, rotation);
        }

        public static float GetGroundHeight(Vector3 position)
        {
            // The ground is flat at height 0 everywhere, unlike the game's terrain.
            return 0;
        }

        public static Ped[] GetNearbyPeds(Ped ped, float radius, int maxAmount = int.MaxValue)
        {
            return Nearby<Ped>(ped, radius, maxAmount);
        }

        public static Vehicle[] GetNearbyVehicles(Ped ped, float radius, int maxAmount = int.MaxValue)
        {
            return Nearby<Vehicle>(ped, radius, maxAmount);
        }

        static T[] Nearby<T>(Ped ped, float radius, int maxAmount) where T : Entity
        {
            return Entities.OfType<T>().Where(e => e != ped && e.Position.DistanceTo(ped.Position) <= radius).Take(maxAmount).ToArray();
        }

        public static void AddOwnedExplosion(Ped ped, Vector3 position, ExplosionType type, float radius, float cameraShake)
        {
            Explosions.Add(new Explosion { Position = position, Type = (int)type, Radius = radius });
        }

        // An unfrozen entity moves by its velocity over one frame.
        internal static void Step(float frameTime)
        {
            foreach (Entity entity in Entities.Where(e => !e.FreezePosition))
            {
                entity.Position = entity.Position + entity.Velocity * frameTime;
            }
        }
    }

    public static class Game
    {
        public static Player Player { get; internal set; }
        public static float TimeScale { get; set; }

        public static bool IsControlPressed(int index, Control control)
        {
            return ScriptHost.IsDown((int)control);
        }

        public static bool IsControlJustPressed(int index, Control control)
        {
            return ScriptHost.IsJustDown((int)control);
        }

        public static bool IsKeyPressed(Keys key)
        {
            return ScriptHost.HeldKeys.Contains(key);
        }

        public static void PlaySound(string soundFile, string soundSet)
        {
            ScriptHost.Sounds.Add(soundFile);
        }
    }

    public static class UI
    {
        public const int WIDTH = 1280;
        public const int HEIGHT = 720;

        public static void ShowSubtitle(string message)
        {
            ShowSubtitle(message, 2500);
        }

        public static void ShowSubtitle(string message, int duration)
        {
            // The duration is ignored: the message is only appended to ScriptHost.Subtitles
            // instead of staying on screen for that long.
            ScriptHost.Subtitles.Add(message);
        }
    }

    public abstract class UIElement
    {
        public Point Position { get; set; }
        public Color Color { get; set; }

        public void Draw()
        {
            Draw(Size.Empty);
        }

        // The frame records each element at its place on the screen.
        public virtual void Draw(Size offset)
        {
            ScriptHost.Frame.Add(new KeyValuePair<UIElement, Point>(this, Position + offset));
        }
    }

    public class UIText : UIElement
    {
        public UIText(string caption, Point position, float scale, Color color, Font font, bool centered)
        {
            Caption = caption;
            Position = position;
            Color = color;
        }

        public string Caption { get; set; }
    }

    public class UIRectangle : UIElement
    {
        public UIRectangle(Point position, Size size, Color color)
        {
            Position = position;
            Size = size;
            Color = color;
        }

        public Size Size { get; set; }
    }

    public class UIContainer : UIRectangle
    {
        public UIContainer(Point position, Size size, Color color) : base(position, size, color)
        {
            Items = new List<UIElement>();
        }

        public List<UIElement> Items { get; private set; }

        // Items are drawn relative to the container.
        public override void Draw(Size offset)
        {
            base.Draw(offset);
            foreach (UIElement item in Items)
            {
                item.Draw(offset + (Size)Position);
            }
        }
    }
}
