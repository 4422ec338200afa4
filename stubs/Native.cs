// Stand-in for GTA V's ScriptHookVDotNet v2 API, not the real library: native calls. Function.Call
// acts on the hashes the mod needs answered and records every call; the hash values are not the game's.
using System;
using System.Collections.Generic;
using GTA.Math;

namespace GTA.Native
{
    public enum Hash : ulong
    {
        ADD_OWNED_EXPLOSION,
        CREATE_OBJECT_NO_OFFSET,
        DRAW_LIGHT_WITH_RANGE,
        DRAW_SPOT_LIGHT,
        GET_CONTROL_NORMAL,
        GET_HASH_KEY,
        GET_WATER_HEIGHT_NO_WAVES,
        HAS_ENTITY_COLLIDED_WITH_ANYTHING,
        HAS_NAMED_PTFX_ASSET_LOADED,
        IS_DISABLED_CONTROL_JUST_PRESSED,
        IS_DISABLED_CONTROL_PRESSED,
        IS_USING_KEYBOARD,
        PLAY_SOUND_FROM_ENTITY,
        PLAY_SOUND_FRONTEND,
        RENDER_SCRIPT_CAMS,
        REQUEST_NAMED_PTFX_ASSET,
        SET_ENTITY_ALPHA,
        SET_ENTITY_COLLISION,
        SET_ENTITY_HAS_GRAVITY,
        SET_PARTICLE_FX_LOOPED_ALPHA,
        SET_PARTICLE_FX_LOOPED_SCALE,
        SET_PARTICLE_FX_NON_LOOPED_ALPHA,
        SET_PED_TO_RAGDOLL,
        START_PARTICLE_FX_LOOPED_AT_COORD,
        START_PARTICLE_FX_LOOPED_ON_ENTITY,
        START_PARTICLE_FX_NON_LOOPED_AT_COORD,
        START_PARTICLE_FX_NON_LOOPED_ON_ENTITY,
        STOP_PARTICLE_FX_LOOPED,
        USE_PARTICLE_FX_ASSET
    }

    public class InputArgument
    {
        public InputArgument(object value)
        {
            Value = value;
        }

        public object Value { get; internal set; }

        public static implicit operator InputArgument(int value) { return new InputArgument(value); }
        public static implicit operator InputArgument(float value) { return new InputArgument(value); }
        public static implicit operator InputArgument(bool value) { return new InputArgument(value); }
        public static implicit operator InputArgument(string value) { return new InputArgument(value); }
        public static implicit operator InputArgument(Entity value) { return new InputArgument(value); }
    }

    public sealed class OutputArgument : InputArgument
    {
        public OutputArgument() : base(null)
        {
        }

        public T GetResult<T>()
        {
            return (T)Value;
        }
    }

    public static class Function
    {
        public static readonly List<KeyValuePair<Hash, object[]>> Calls = new List<KeyValuePair<Hash, object[]>>();
        static readonly Dictionary<int, string> modelNames = new Dictionary<int, string>();
        static int lastFx;

        public static void Call(Hash hash, params InputArgument[] arguments)
        {
            Call<object>(hash, arguments);
        }

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            object result = Invoke(hash, arguments);
            return result is T ? (T)result : default(T);
        }

        static object Invoke(Hash hash, InputArgument[] a)
        {
            Calls.Add(new KeyValuePair<Hash, object[]>(hash, Array.ConvertAll(a, x => x.Value)));
            switch (hash)
            {
                case Hash.GET_HASH_KEY:
                    string name = (string)a[0].Value;
                    int key = NameHash(name);
                    modelNames[key] = name;
                    return key;
                case Hash.CREATE_OBJECT_NO_OFFSET:
                    string model;
                    return new Prop(modelNames.TryGetValue((int)a[0].Value, out model) ? model : a[0].Value.ToString(), Coords(a, 1), Vector3.Zero);
                case Hash.IS_USING_KEYBOARD:
                    return ScriptHost.UsingKeyboard;
                case Hash.IS_DISABLED_CONTROL_PRESSED:
                    return ScriptHost.IsDown((int)a[1].Value);
                case Hash.IS_DISABLED_CONTROL_JUST_PRESSED:
                    return ScriptHost.IsJustDown((int)a[1].Value);
                case Hash.GET_CONTROL_NORMAL:
                    float normal;
                    return ScriptHost.Look.TryGetValue((int)a[1].Value, out normal) ? normal : 0f;
                case Hash.START_PARTICLE_FX_LOOPED_AT_COORD:
                case Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY:
                    return ++lastFx;
                case Hash.GET_WATER_HEIGHT_NO_WAVES:
                    // Always reports water at World.WaterHeight, whatever the coordinates; the
                    // game's native returns false where there is no water.
                    a[3].Value = World.WaterHeight;
                    return true;
                case Hash.ADD_OWNED_EXPLOSION:
                    World.Explosions.Add(new Explosion { Position = Coords(a, 1), Type = (int)a[4].Value, Radius = Convert.ToSingle(a[5].Value) });
                    return null;
                case Hash.HAS_ENTITY_COLLIDED_WITH_ANYTHING:
                    // Here a collision means only that the entity is at or under the flat ground
                    // at height 0, while the game reports any physical contact.
                    return ((Entity)a[0].Value).HeightAboveGround <= 0;
                case Hash.PLAY_SOUND_FRONTEND:
                case Hash.PLAY_SOUND_FROM_ENTITY:
                    ScriptHost.Sounds.Add((string)a[1].Value);
                    return null;
            }
            // Any other hash is only recorded in Calls and gives null, so Call<T> returns
            // default(T); in the game each native does its own work.
            return null;
        }

        static Vector3 Coords(InputArgument[] a, int first)
        {
            return new Vector3(Convert.ToSingle(a[first].Value), Convert.ToSingle(a[first + 1].Value), Convert.ToSingle(a[first + 2].Value));
        }

        // The game's name hash: Jenkins' one-at-a-time hash over the lower-cased name.
        static int NameHash(string name)
        {
            uint hash = 0;
            foreach (char c in name.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            return unchecked((int)hash);
        }
    }
}
