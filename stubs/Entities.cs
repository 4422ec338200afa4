// Stand-in for GTA V's ScriptHookVDotNet v2 API, not the real library: entities, the player and
// script cameras. An entity keeps its own state; the world (World.cs) moves it on each tick.
using GTA.Math;

namespace GTA
{
    public abstract class Entity
    {
        static int lastHandle;

        protected Entity(string model, Vector3 position, Vector3 rotation)
        {
            Handle = ++lastHandle;
            Model = model;
            Position = position;
            Rotation = rotation;
            IsVisible = true;
            World.Entities.Add(this);
        }

        public int Handle { get; private set; }
        public string Model { get; private set; }
        public Vector3 Position { get; set; }
        public Vector3 Rotation { get; set; }
        public Vector3 Velocity { get; set; }
        public bool FreezePosition { get; set; }
        public bool IsVisible { get; set; }
        public bool IsDead { get; protected set; }

        public float Heading
        {
            get { return Rotation.Z; }
            set { Rotation = new Vector3(Rotation.X, Rotation.Y, value); }
        }

        public float HeightAboveGround { get { return Position.Z - World.GetGroundHeight(Position); } }

        public Vector3 ForwardVector { get { return Rotate(new Vector3(0, 1, 0)); } }

        public Vector3 RightVector { get { return Rotate(new Vector3(1, 0, 0)); } }

        public Vector3 UpVector { get { return Rotate(new Vector3(0, 0, 1)); } }

        public Vector3 GetOffsetInWorldCoords(Vector3 offset)
        {
            return Position + Rotate(offset);
        }

        public void ApplyForce(Vector3 direction)
        {
            // Here the force is simply added to Velocity, with no mass or collision, and
            // World.Step moves the entity by it; the game's ApplyForce goes through its physics
            // engine.
            Velocity = Velocity + direction;
        }

        public void Delete()
        {
            // Only drops the entity from World.Entities; the object keeps its state. In the game,
            // Delete removes the entity itself.
            World.Entities.Remove(this);
        }

        // Rotation holds pitch (X), roll (Y) and yaw (Z) in degrees: roll turns about the local Y
        // axis, then pitch about X, then yaw about the world's Z; heading 0 faces +Y.
        Vector3 Rotate(Vector3 v)
        {
            double p = Rotation.X * System.Math.PI / 180, r = Rotation.Y * System.Math.PI / 180, y = Rotation.Z * System.Math.PI / 180;
            double x1 = v.X * System.Math.Cos(r) + v.Z * System.Math.Sin(r);
            double z1 = v.Z * System.Math.Cos(r) - v.X * System.Math.Sin(r);
            double y2 = v.Y * System.Math.Cos(p) - z1 * System.Math.Sin(p);
            double z2 = v.Y * System.Math.Sin(p) + z1 * System.Math.Cos(p);
            return new Vector3((float)(x1 * System.Math.Cos(y) - y2 * System.Math.Sin(y)), (float)(x1 * System.Math.Sin(y) + y2 * System.Math.Cos(y)), (float)z2);
        }
    }

    public sealed class Prop : Entity
    {
        public Prop(string model, Vector3 position, Vector3 rotation) : base(model, position, rotation)
        {
        }
    }

    public sealed class Ped : Entity
    {
        public Ped(Vector3 position) : base("ped", position, Vector3.Zero)
        {
            CanRagdoll = true;
        }

        public bool CanRagdoll { get; set; }
        public bool IsInWater { get; set; }

        public void Kill()
        {
            IsDead = true;
        }
    }

    public sealed class Vehicle : Entity
    {
        public Vehicle(Vector3 position) : base("vehicle", position, Vector3.Zero)
        {
        }

        public void Explode()
        {
            // Only marks the vehicle dead and adds nothing to World.Explosions, unlike the game,
            // where the vehicle blows up.
            IsDead = true;
        }
    }

    public sealed class Player
    {
        public Player()
        {
            Character = new Ped(Vector3.Zero);
            CanControlCharacter = true;
        }

        public Ped Character { get; private set; }
        public bool IsPlaying { get { return !Character.IsDead; } }
        public bool CanControlCharacter { get; set; }
    }

    public sealed class Camera
    {
        public Camera(Vector3 rotation)
        {
            Rotation = rotation;
            IsActive = true;
            World.Cameras.Add(this);
        }

        public Vector3 Rotation { get; set; }
        public bool IsActive { get; set; }
        public Entity AttachedTo { get; private set; }
        public Vector3 AttachOffset { get; private set; }
        public Entity PointedAt { get; private set; }
        public bool IsDestroyed { get; private set; }

        public void AttachTo(Entity entity, Vector3 offset)
        {
            AttachedTo = entity;
            AttachOffset = offset;
        }

        public void Detach()
        {
            AttachedTo = null;
        }

        public void PointAt(Entity target)
        {
            PointedAt = target;
        }

        public void Destroy()
        {
            IsActive = false;
            IsDestroyed = true;
        }
    }
}
