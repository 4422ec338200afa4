/*
 * Runs a flyable saucer for the player. CreateDUFO spawns a frozen, invisible prop with a visible
 * model attached to it. EnterDUFO builds three cameras and two hidden anchor props and hides the
 * player, and ExitDUFO removes them again. While Inside is true, each call of Main keeps the
 * saucer level, slows it, carries the player, anchors and cameras along with it, and moves the
 * projectiles that DUFOControls and DUFOGamepad spawn; Specials runs the EMP, abduction beam and
 * cannon that the key and button handlers start. All state sits in static fields shared with the
 * FENLATO class, so EnterDUFO must run before any Inside code reads Dufocam, CamBase or DufoBase;
 * the menu methods edit settings and bindings and write them to the INI file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using INI;
using System.Drawing;
namespace FENLATO
{
    /// <summary>
    /// Static holder for the saucer's entities, cameras, weapon state, bindings and menu handlers;
    /// every member is static, so there is one saucer at a time.
    /// </summary>
    public class DUFO
    {
        /// <summary>
        /// Whether the saucer exists; MenuControls flips it together with CreateDUFO or
        /// DestroyDUFO, and CreateJets only spawns jets while it is true.
        /// </summary>
        public static bool Enable = true;
        /// <summary>
        /// Chase camera attached behind CamBase; it is the view rendered while Inside and the one
        /// CamSelected 0 and 1 use.
        /// </summary>
        public static Camera Dufocam;
        /// <summary>
        /// Camera hung 10 units below DufoBase; CamSelected 2 switches to it.
        /// </summary>
        public static Camera Dufocam2;
        /// <summary>
        /// Camera 40 units ahead of DufoBase, switched on while the aim control or AimBtn is held.
        /// </summary>
        public static Camera AimCam;
        /// <summary>
        /// The invisible physics prop that every movement, weapon and camera calculation reads or
        /// drives.
        /// </summary>
        public static Prop Dufo;
        /// <summary>
        /// Visible model attached to Dufo; it has no collision of its own.
        /// </summary>
        public static Prop DufoM;
        /// <summary>
        /// Hidden, frozen, non-colliding prop whose rotation is the look direction copied by the
        /// player, Dufocam2, AimCam and DufoBase's heading.
        /// </summary>
        public static Prop CamBase;
        /// <summary>
        /// Hidden anchor that follows Dufo's position and takes its heading from CamBase; its
        /// forward and right vectors steer movement and place projectile origins.
        /// </summary>
        public static Prop DufoBase;
        public static bool Inside = false;
        /// <summary>
        /// Camera cycle step: 0 normal chase, 1 far chase, 2 underside view; ExitDUFO resets it to
        /// 0.
        /// </summary>
        public static int CamSelected = 0;
        /// <summary>
        /// Set by the menu; Main consumes it by teleporting the saucer above the player and then
        /// clearing it.
        /// </summary>
        public static bool GoToPlayer = false;
        /// <summary>
        /// 0 for normal speed, 1 for fast; SpeedUFO holds the matching speed.
        /// </summary>
        public static int SpeedMode = 0;
        /// <summary>
        /// Speed in world units that every movement control multiplies direction vectors by.
        /// </summary>
        public static float SpeedUFO = 50.0f;
        /// <summary>
        /// Settings edited in MenuControls and saved to the INI file; AimSize sets the reticle
        /// square's side in pixels.
        /// </summary>
        public static int AimSize, mousespeed, controlspeed, CamSensibility;
        /// <summary>
        /// Lasers, FireFXL and Dirs are parallel lists: index i in each belongs to the same
        /// projectile, so every add and remove must touch all three at the same index.
        /// </summary>
        public static List<Prop> Lasers = new List<Prop>();
        public static List<int> FireFXL = new List<int>();
        public static List<Vector3> Dirs = new List<Vector3>();
        /// <summary>
        /// Cannon is the invisible prop that carries the beam effect down from CannonStart;
        /// CannonShoot stays true until Specials detonates it.
        /// </summary>
        public static Prop Cannon;
        public static Vector3 CannonStart;
        public static bool CannonShoot = false;
        /// <summary>
        /// Game time before which the keyboard laser may not fire again.
        /// </summary>
        public static int firetime = 0;
        public static bool abduction = false;
        /// <summary>
        /// Handle of the looped beam effect on Cannon, kept so Specials can stop it on impact.
        /// </summary>
        public static int beamfx;
        /// <summary>
        /// EMP runs while emp is true and ends once game time passes emptimer; empsoundid is the
        /// sound stopped then, and empsize is the growing marker size, reset to 2.
        /// </summary>
        public static bool emp = false;
        public static int emptimer = 0;
        public static int empsoundid;
        public static int empsize = 2;
        public static int Health = 100;
        /// <summary>
        /// Key and button bindings; the edit menus reset them to defaults and write their integer
        /// values to the INI file.
        /// </summary>
        public static Keys AbductionKey, SpeedKey, CannonKey, EMPKey;
        public static Buttons AbductionBtn,SpeedBtn,CannonBtn,EMPBtn,ShootBtn,EnExBtn,AimBtn;
        /// <summary>
        /// jets and jetpilots are parallel lists: jetpilots[i] flies jets[i], and JetTask removes
        /// both entries together.
        /// </summary>
        public static List<Vehicle> jets = new List<Vehicle>();
        public static List<Ped> jetpilots = new List<Ped>();

        //Create DUFO
        public static void CreateDUFO()
        {
            // Fixed spawn point; every CreateDUFO call, including one made when the menu
            // re-enables the saucer, places it here.
            Vector3 position = new Vector3(-2127.385f, 3134.199f, 60.41843f);
            int dufomaskhash = Function.Call<int>(Hash.GET_HASH_KEY, "p_med_jet_01_s");
            int dufohash = Function.Call<int>(Hash.GET_HASH_KEY, "p_spinning_anus_s");

            //Cria o objeto de mascara do Dufo
            Function.Call(Hash.REQUEST_MODEL, dufomaskhash);
            // Blocks, re-requesting the model and yielding with Script.Wait(0) each pass, until it
            // is loaded; CREATE_OBJECT needs the model resident.
            while (!Function.Call<bool>(Hash.HAS_MODEL_LOADED, dufomaskhash))
            {
                Function.Call(Hash.REQUEST_MODEL, dufomaskhash);
                Script.Wait(0);
            }
            // The visible mask model; collision is switched off on it, so only the Dufo prop takes
            // part in collisions.
            DufoM = Function.Call<Prop>(Hash.CREATE_OBJECT, dufomaskhash, position.X, position.Y, position.Z, false, false, true);
            Function.Call(Hash.SET_ENTITY_COLLISION, DufoM, false, false);

            //Cria o UFO
            Function.Call(Hash.REQUEST_MODEL, dufohash);
            while (!Function.Call<bool>(Hash.HAS_MODEL_LOADED, dufohash))
            {
                Function.Call(Hash.REQUEST_MODEL, dufohash);
                Script.Wait(0);
            }
            // Dufo starts frozen and invisible, so only the attached mask shows; EnterDUFO
            // unfreezes it and ExitDUFO freezes it again.
            Dufo = Function.Call<Prop>(Hash.CREATE_OBJECT, dufohash, position.X, position.Y, position.Z, false, false, true);
            Dufo.FreezePosition = true;
            Function.Call(Hash.SET_ENTITY_VISIBLE, Dufo, false);

            //Anexa as partes
            DufoM.AttachTo(Dufo, 0);
            // Initial heading for the parked saucer; once flying, Main overwrites the yaw from
            // DufoBase on every call.
            Dufo.Heading = 330.70f;
        }
        //Destroy DUFO
        public static void DestroyDUFO()
        {
            // Deletes the attached mask before its parent, then nulls both. Cameras and anchors
            // are left alone, which is why MenuControls refuses to disable the saucer while
            // Inside.
            DufoM.Delete();
            Dufo.Delete();
            DufoM = null;
            Dufo = null;
        }
        //Main stuffs
        public static void Main()
        {
            //Ir até o player
            if (GoToPlayer && FENLATO.Created)
            {
                // Teleport sequence: the disintegrate effect plays three times, a short wait
                // follows, alpha 0 hides the saucer while it moves, the effect replays, and alpha
                // 255 shows it again. The whole block runs inside Script.Wait calls, so the script
                // pauses until it ends, and GoToPlayer is cleared so it runs once per request.
                Dufo.FreezePosition = true;
                // The target, 40 units above the player, is captured before the waits, so it is
                // where the player stood when the sequence began.
                Vector3 origem = Game.Player.Character.GetOffsetInWorldCoords(new Vector3(0, 0, 40f));
                int count = 20;
                //Animação caindo
                if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
                {
                    Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
                }
                // USE_PARTICLE_FX_ASSET precedes every START call because it applies only to the
                // next particle call made.
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", Dufo, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", Dufo, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", Dufo, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
                // Twenty waits of at least 5 ms each give the effect a moment to play before the
                // saucer is hidden.
                while (count > 0)
                {
                    count--;
                    Script.Wait(5);
                }
                Function.Call(Hash.SET_ENTITY_ALPHA, Dufo, 0, false);
                // Moving the saucer while alpha is 0 keeps the jump itself out of sight.
                Dufo.Position = origem;
                //Animação subindo
                int count2 = 20;
                if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
                {
                    Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
                }
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", Dufo, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", Dufo, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", Dufo, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
                while (count2 > 0)
                {
                    count2--;
                    Script.Wait(5);
                }
                Function.Call(Hash.SET_ENTITY_ALPHA, Dufo, 255, false);
                GoToPlayer = false;
            }
            //Realiza a ação do UFO
            if (FENLATO.Created && !Inside && !(UFO.Inside) && Game.Player.Character.Position.DistanceTo(Dufo.Position) <= 60.0f)
            {
                // Reached only when the saucer exists, neither this craft nor the UFO class's
                // craft is occupied, and the player is within 60 units of Dufo.
                if (FENLATO.IsKeyboard)
                {
                    UI.ShowSubtitle("Press E to enter in DUFO", 10);
                }
                else
                {
                    // The gamepad prompt names the button bound in EnExBtn, so it follows any
                    // rebinding.
                    UI.ShowSubtitle("Press "+EnExBtn.ToString()+" to enter in DUFO");
                }
            }
            if (FENLATO.Created)
            {
                if (!Inside)
                {
                }
                else if (Inside)
                {
                    // The script camera is re-asserted on every call while Inside, using Dufocam's
                    // handle.
                    Function.Call(Hash.RENDER_SCRIPT_CAMS, true, false, Dufocam.Handle, false, false);
                    if (Game.Player.IsPlaying)
                    {
                        //Desativa controles
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 24, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 37, true);
                        Function.Call(Hash.SET_INPUT_EXCLUSIVE, 0, 85, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 0, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 36, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 21, true);

                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 2, 24, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 2, 37, true);
                        Function.Call(Hash.SET_INPUT_EXCLUSIVE, 2, 85, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 2, 0, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 2, 27, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 2, 36, true);
                        Function.Call(Hash.DISABLE_CONTROL_ACTION, 2, 21, true);
                        Function.Call(Hash.SET_INPUT_EXCLUSIVE, 0, 288);
                        Function.Call(Hash.SET_INPUT_EXCLUSIVE, 0, 289);
                    }
                    //Usado para que o DUFO fique sempre na vertical
                    var r = Vector3.Lerp(Dufo.Rotation, Vector3.Zero, 0.1f);
                    Dufo.Rotation = new Vector3(r.X, r.Y, DufoBase.Rotation.Z);
                    //Faz o player acompanhar o DUFO
                    if (Dufo.HeightAboveGround > 411.0f)
                    {
                        Game.Player.Character.Position = DufoBase.Position;
                    }
                    else
                    {
                        Game.Player.Character.Position = new Vector3(Dufo.Position.X, Dufo.Position.Y, World.GetGroundHeight(Dufo.Position) + 10.0f);
                    }
                    Game.Player.Character.Rotation = CamBase.Rotation;
                    //Faz a base da camera acompanhar o DUFO
                    CamBase.Position = Dufo.Position;
                    DufoBase.Position = Dufo.Position;
                    //Faz a camera inside acompanhar a DUFOBase
                    Dufocam2.Rotation = CamBase.Rotation;
                    //Faz a camera AIM acompanhar a DUFOBase
                    AimCam.Rotation = new Vector3(CamBase.Rotation.X, CamBase.Rotation.Y, CamBase.Rotation.Z);
                    //Faz o UFO acompanhar o heading da câmera
                    DufoBase.Heading = CamBase.Heading;
                    //Desenha a mira se uma das cameras ativas
                    if (Dufocam2.IsActive || AimCam.IsActive)
                    {
                        // Centres the square on screen: with a screen width of 1280 and an AimSize
                        // of 10, the left edge is at 640 - 5 = 635.
                        UIRectangle aim = new UIRectangle(new System.Drawing.Point(UI.WIDTH / 2 - AimSize / 2, UI.HEIGHT / 2 - AimSize / 2), new System.Drawing.Size(AimSize, AimSize), System.Drawing.Color.IndianRed);
                        aim.Draw();
                    }

                    // Keeps 90% of the velocity per call, e.g. 50 → 45 → 40.5, so the saucer
                    // drifts to a stop once no control sets a new velocity; gravity is switched
                    // off again on every call.
                    Dufo.Velocity = Vector3.Lerp(Dufo.Velocity, new Vector3(0, 0, 0), 0.1f);
                    Function.Call(Hash.SET_ENTITY_HAS_GRAVITY, Dufo, false);
                }
            }
            //Mecanismos a frente do DUFO Controls
            if (Lasers.Count != 0 && FENLATO.Created)
            {
                // Advances every projectile on each call. It is removed when it collides or gets
                // more than 400 units from Dufo, and both cases end in an explosion owned by the
                // player.
                for (int i = 0; i < Lasers.Count; i++)
                {
                    var laser = Lasers[i];
                    //Move os objetos
                    laser.Velocity += Dirs[i] * 500.0f;
                    // On collision: explode at the projectile, stop or remove its effect, delete
                    // the prop, then remove index i from all three lists. The i-- revisits slot i,
                    // which now holds the next projectile; with three entries and a hit at index
                    // 1, i drops to 0 and the loop's i++ lands on the former index 2.
                    if (Function.Call<bool>(Hash.HAS_ENTITY_COLLIDED_WITH_ANYTHING, Lasers[i]))
                    {
                        Vector3 posex = Lasers[i].Position;
                        World.AddOwnedExplosion(Game.Player.Character, posex, ExplosionType.Plane, 80.0f, 0.0f);
                        //Para o efeito
                        if (Function.Call<bool>(Hash.DOES_PARTICLE_FX_LOOPED_EXIST, FireFXL[i]))
                        {
                            Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, FireFXL[i], false);
                        }
                        else
                        {
                            Function.Call(Hash.REMOVE_PARTICLE_FX, FireFXL[i], false);
                        }
                        //Destroi o Objeto e retira da lista
                        FireFXL.RemoveAt(i);
                        Lasers[i].Delete();
                        Dirs.RemoveAt(i);
                        Lasers.RemoveAt(i);
                        i--;
                    }
                    else if (Lasers[i].Position.DistanceTo(Dufo.Position) > 400.0f)
                    {
                        Vector3 posex = Lasers[i].Position;
                        World.AddOwnedExplosion(Game.Player.Character, posex, ExplosionType.Plane, 80.0f, 0.0f);
                        //Para o efeito
                        if (Function.Call<bool>(Hash.DOES_PARTICLE_FX_LOOPED_EXIST, FireFXL[i]))
                        {
                            Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, FireFXL[i], false);
                        }
                        else
                        {
                            Function.Call(Hash.REMOVE_PARTICLE_FX, FireFXL[i], false);
                        }
                        //Destrói o objeto em questão
                        FireFXL.RemoveAt(i);
                        Lasers[i].Delete();
                        Lasers.RemoveAt(i);
                        Dirs.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        //Jet Stuffs
        public static void CreateJets()
        {
            // Spawns a wave only while the saucer is enabled and no jets remain, so repeated calls
            // do not stack waves.
            if (Enable && jets.Count == 0)
            {
                Random r = new Random();
                for (int i = 0; i < 10; i++)
                {
                    // Each jet spawns at a random distance of 500 to 799 units (Random.Next
                    // excludes its upper bound) around a point 100 units above the player.
                    Vehicle veh = World.CreateVehicle(VehicleHash.Lazer, Game.Player.Character.GetOffsetInWorldCoords(new Vector3(0, 0, 100)).Around(r.Next(500, 800)));
                    // A random ped is created as the pilot and given full accuracy, automatic fire
                    // and a driving speed of 300; the jet gets a red jet blip and starts at speed
                    // 300.
                    Ped pilot = Function.Call<Ped>(Hash.CREATE_RANDOM_PED_AS_DRIVER, veh,false);
                    pilot.Accuracy = 100;
                    pilot.FiringPattern = FiringPattern.FullAuto;
                    pilot.DrivingSpeed = 300;
                    pilot.DrivingSpeed = 300;
                    veh.AddBlip();
                    veh.CurrentBlip.Sprite = BlipSprite.Jet;
                    veh.CurrentBlip.Color = BlipColor.Red;
                    veh.EngineRunning = true;
                    veh.Speed = 300;
                    // Jet and pilot are added in the same iteration, which keeps the two lists
                    // index-aligned for JetTask.
                    jets.Add(veh);
                    jetpilots.Add(pilot);
                }
            }
        }
        /// <summary>
        /// Steers every live jet at the saucer and drops dead ones; it reads Dufo, so the saucer
        /// must exist whenever jets are in the list.
        /// </summary>
        public static void JetTask()
        {
            for (int i = 0; i < jets.Count; i++)
            {
                if ((jets[i] != null) && (!jets[i].IsDead))
                {
                    Vector3 pos = Dufo.Position;
                    Random r = new Random();
                    // The plane mission is re-issued on every call toward a point 30 units above
                    // Dufo's current position, so the jets track it as it moves; two of the float
                    // arguments are drawn at random from 20–24 and 20–49.
                    Function.Call(Hash.TASK_PLANE_MISSION, jetpilots[i], jets[i], 0, 0, pos.X, pos.Y, pos.Z + 30, 4, (float)r.Next(20, 25), (float)r.Next(20, 50), -1.0f, 500f,500f);
                    // When the pilot has a clear line of sight to Dufo in front of it, the jet
                    // switches to its rocket weapon and is tasked to shoot at the saucer.
                    if (Function.Call<bool>(Hash.HAS_ENTITY_CLEAR_LOS_TO_ENTITY_IN_FRONT, jetpilots[i], Dufo))
                    {
                        int jetw = Function.Call<int>(Hash.GET_HASH_KEY, "VEHICLE_WEAPON_PLANE_ROCKET");
                        Function.Call(Hash.SET_CURRENT_PED_VEHICLE_WEAPON, jetpilots[i], jetw);
                        Function.Call(Hash.TASK_VEHICLE_SHOOT_AT_ENTITY, jetpilots[i], Dufo, 0.0f, 0.0f, -5.0f);
                    }


                }
                // A dead jet loses its blip, jet and pilot are released to the game, and both
                // lists drop index i together.
                if (jets[i].IsDead)
                {
                    jets[i].MarkAsNoLongerNeeded();
                    jets[i].CurrentBlip.Remove();
                    jetpilots[i].MarkAsNoLongerNeeded();
                    jets.RemoveAt(i);
                    jetpilots.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs the three special weapons. EMP and abduction act on every call while their flags
        /// are set, and the cannon runs until its prop reaches the ground.
        /// </summary>
        public static void Specials()
        {
            //EMP
            if (emp)
            {
                // During the EMP the player is kept at Dufo's position and hidden, so the 50-unit
                // vehicle and ped searches are centred on the saucer.
                Game.Player.Character.Position = Dufo.Position;
                if (Game.Player.Character.IsVisible)
                {
                    Game.Player.Character.IsVisible = false;
                }
                Vehicle[] veiculos = World.GetNearbyVehicles(Game.Player.Character, 50);
                Ped[] pessoas = World.GetNearbyPeds(Game.Player.Character, 50);
                Ped familiar = null;
                Vehicle[] veicfam = null;
                foreach (Vehicle v in veiculos)
                {
                    // Nearby engines are switched off and set to an engine health of -3000.
                    v.EngineRunning = false;
                    v.EngineHealth = -3000.0f;
                }
                // When any ped is nearby, vehicles within 50 units of the last ped in the returned
                // array are disabled as well, widening the area around that ped; with no peds only
                // the player-centred set is hit.
                if (pessoas.Length != 0)
                {
                    familiar = pessoas[pessoas.Length - 1];
                    veicfam = World.GetNearbyVehicles(familiar, 50.0f);
                    foreach (Vehicle v in veicfam)
                    {
                        v.EngineRunning = false;
                        v.EngineHealth = -3000.0f;
                    }
                }
               
                // The translucent red sphere grows by one unit per call from empsize 2, so its
                // size counts the calls since the EMP began.
                World.DrawMarker(MarkerType.DebugSphere, Dufo.Position, Vector3.Zero, Vector3.Zero, new Vector3(empsize, empsize, empsize), Color.FromArgb(50,255,0,0));
                empsize += 1;
                // The key and button handlers set emptimer 2000 ms ahead, e.g. a trigger at
                // GameTime 10000 ends the EMP on the first call after 12000, stopping the sound
                // and resetting the size.
                if (Game.GameTime > emptimer)
                {
                    emp = false;
                    Function.Call(Hash.STOP_SOUND, empsoundid);
                    empsize = 2;
                }
                
            }

            //Abduction Mode
            if (abduction && Dufo.HeightAboveGround <= 250.0f)
            {
                // Abduction works only at 250 units or less above ground, and it forces fast mode
                // back to normal, setting SpeedUFO to 10.
                if (SpeedMode == 1)
                {
                    SpeedMode = 0;
                    SpeedUFO = 10;
                }
                UIText texthelp = new UIText("Abduction Mode", new System.Drawing.Point(UI.WIDTH / 2, (UI.HEIGHT / 2) + 100), 0.5f, Color.Red, GTA.Font.ChaletLondon, true);
                texthelp.Draw();
                // In water the player is placed at the water surface below the saucer, otherwise
                // 10 units above the ground; either way the searches below are centred under the
                // beam.
                if (Game.Player.Character.IsInWater)
                {
                    Vector3 origem = new Vector3(Dufo.Position.X, Dufo.Position.Y, World.GetGroundHeight(Dufo.Position) + 10.0f);
                    var waterz = new OutputArgument();
                    Function.Call(Hash.GET_WATER_HEIGHT, origem.X, origem.Y, origem.Z, waterz);
                    Game.Player.Character.Position = new Vector3(Dufo.Position.X, Dufo.Position.Y, waterz.GetResult<float>());
                }
                else
                {
                    Game.Player.Character.Position = new Vector3(Dufo.Position.X, Dufo.Position.Y, World.GetGroundHeight(Dufo.Position) + 10.0f);
                }
                // The beam starts 5 units below the saucer and points straight at the ground point
                // beneath it; the spot light's distance is the saucer's current height.
                Vector3 posito = Dufo.GetOffsetInWorldCoords(new Vector3(0, 0, -5));
                Vector3 gwpos = new Vector3(Dufo.Position.X, Dufo.Position.Y, World.GetGroundHeight(Dufo.Position));
                var direcao = gwpos - posito;
                direcao.Normalize();
                //Feixe
                Function.Call(Hash.DRAW_LIGHT_WITH_RANGE, posito.X, posito.Y, posito.Z-5, 255, 0, 0, 30.0f, 70.0f);
                Function.Call(Hash.DRAW_SPOT_LIGHT, posito.X, posito.Y, posito.Z, direcao.X, direcao.Y, direcao.Z, 255, 0, 0, Dufo.HeightAboveGround, 500.0f, 0, 50.0f, 2.0f);
                //Arrasta objetos/pessoas
                Ped[] pessoas = World.GetNearbyPeds(Game.Player.Character, 30);
                Vehicle[] veiculos = World.GetNearbyVehicles(Game.Player.Character, 30);
                // Both arrays come from a 30-unit search around the player, and the distance check
                // repeats that radius. The upward force equals the saucer's height above the
                // ground point, e.g. 40 units up gives a force of 40, so a higher saucer pulls
                // harder.
                foreach (Ped p in pessoas)
                {
                    if (p.Position.DistanceTo(Game.Player.Character.Position) <= 30)
                    {
                        Function.Call(Hash.SET_PED_TO_RAGDOLL, p, 1000, 1000, 0, false, false, false);
                        p.ApplyForce(Vector3.WorldUp * Dufo.Position.DistanceTo(gwpos));
                    }
                }
                foreach (Vehicle v in veiculos)
                {
                    if (v.Position.DistanceTo(Game.Player.Character.Position) <= 30)
                    {
                        v.ApplyForce(Vector3.WorldUp * Dufo.Position.DistanceTo(gwpos));
                    }
                }
                pessoas = null;
                veiculos = null;
            }

            //Destructive Cannon Shoot
            if (CannonShoot)
            {
                // Each call moves the cannon prop 30% of the way to a point 1 unit below ground
                // under CannonStart; from 100 units away it takes 10 calls to get within 3 units
                // (100 × 0.7^10 ≈ 2.8).
                Vector3 newpos = new Vector3(CannonStart.X, CannonStart.Y, World.GetGroundHeight(CannonStart) - 1);
                Cannon.Position = Vector3.Lerp(Cannon.Position, newpos, 0.3f);
                if (Cannon.Position.DistanceTo(newpos) <= 3)
                {
                    // On impact the player is moved to the ground below the saucer, so the
                    // 100-unit searches below are centred there.
                    Game.Player.Character.Position = new Vector3(Dufo.Position.X, Dufo.Position.Y, World.GetGroundHeight(Dufo.Position));
                    if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_agencyheistb"))
                    {
                        Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_agencyheistb");
                    }
                    Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_agencyheistb");
                    Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_AT_COORD, "scr_agency3b_heli_expl", newpos.X, newpos.Y, newpos.Z, 0.0f, 0.0f, 0.0f, 6.0f, false, false, false);
                    // The beam effect is stopped only if it still exists, and then the cannon prop
                    // is deleted.
                    if (Function.Call<bool>(Hash.DOES_PARTICLE_FX_LOOPED_EXIST, beamfx))
                    {
                        Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, beamfx, false);
                    }
                    Cannon.Delete();
                    // One large explosion owned by the player at the impact point.
                    Function.Call(Hash.ADD_OWNED_EXPLOSION, Game.Player.Character, newpos.X, newpos.Y, newpos.Z, (int)ExplosionType.PlaneRocket, 100.0f, true, true, 0);
                    //Get nearly vehicles, peds and kill then
                    Ped[] pessoas = World.GetNearbyPeds(Game.Player.Character, 100);
                    Vehicle[] veiculos = World.GetNearbyVehicles(Game.Player.Character, 100);
                    // Every ped within 100 units is ragdolled, pushed and killed, and every
                    // vehicle is pushed and exploded; clearing CannonShoot then lets a new cannon
                    // shot start.
                    foreach (Ped p in pessoas)
                    {
                        Function.Call(Hash.SET_PED_TO_RAGDOLL, p, 1000, 1000, 0, false, false, false);
                        p.ApplyForce(Vector3.WorldUp * 20f + Vector3.Reflect(newpos, p.Position));
                        p.Kill();
                    }
                    foreach (Vehicle v in veiculos)
                    {
                        v.ApplyForce(Vector3.WorldUp * 20f + Vector3.Reflect(newpos, v.Position));
                        v.Explode();
                    }
                    CannonShoot = false;
                }
            }
           
        }

        //Enter DUFO
        public static void EnterDUFO()
        {
            // Plays the teleport sound and three teleport effects on the player, then waits
            // briefly before building the flight setup.
            int count = 20;
            //Som
            Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, -1, "SPAWN", Game.Player.Character, "BARRY_01_SOUNDSET", 0, 0,false);
            //FX
            if (!(Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1")))
            {
                Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
            }
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
            //Loop
            while (count > 0)
            {
                count--;
                Script.Wait(5);
            }
            //Cria as cameras
            Dufo.FreezePosition = false;
            // Cameras are created at offsets from Dufo and then attached to the anchors below,
            // which keeps them at those offsets as the anchors follow the saucer.
            Dufocam = World.CreateCamera(Dufo.GetOffsetInWorldCoords(new Vector3(0.0f, -50.0f, 10.0f)), new Vector3(0, 0, 0), 80.0f);
            Dufocam2 = World.CreateCamera(Dufo.GetOffsetInWorldCoords(new Vector3(0, 0, -10)), new Vector3(0, 0, 0), 80.0f);
            int basehash = Function.Call<int>(Hash.GET_HASH_KEY, "prop_ld_test_01");
            // Both anchors use the same model and spawn at Dufo's position; they are hidden,
            // frozen and made non-colliding so they neither show nor interfere with the saucer's
            // physics.
            CamBase = Function.Call<Prop>(Hash.CREATE_OBJECT, basehash, Dufo.Position.X, Dufo.Position.Y, Dufo.Position.Z, false, false, false);
            DufoBase = Function.Call<Prop>(Hash.CREATE_OBJECT, basehash, Dufo.Position.X, Dufo.Position.Y, Dufo.Position.Z, false, false, false);
            AimCam = World.CreateCamera(Dufo.GetOffsetInWorldCoords(new Vector3(0, 40, -1)), DufoBase.Rotation, 80.0f);
            //Deixa os props invisiveis
            CamBase.IsVisible = false;
            CamBase.FreezePosition = true;
            Function.Call(Hash.SET_ENTITY_COLLISION, CamBase, false, false);
            DufoBase.IsVisible = false;
            DufoBase.FreezePosition = true;
            Function.Call(Hash.SET_ENTITY_COLLISION, DufoBase, false, false);
            //Faz cameras acompanharem a base
            Dufocam.AttachTo(CamBase, new Vector3(0, -50, 10));
            // AimCam hangs 40 units ahead of DufoBase and Dufocam2 10 units below it; both start
            // inactive, so Dufocam is the rendered view.
            AimCam.AttachTo(DufoBase, new Vector3(0, 40, 0));
            AimCam.IsActive = false;
            Dufocam.PointAt(Dufo);
            //Define a camera principal
            Dufocam2.IsActive = false;
            Dufocam2.AttachTo(DufoBase, new Vector3(0, 0, -10));
            Function.Call(Hash.RENDER_SCRIPT_CAMS, true, false, Dufocam.Handle, false, false);
            //Inside the DUFO
            Inside = true;
            Vector3 PMPos = new Vector3(Dufo.Position.X, Dufo.Position.Y, World.GetGroundHeight(Dufo.Position));
            // The player is hidden, frozen and invincible while flying; ExitDUFO reverses each of
            // these settings.
            Game.Player.Character.IsVisible = false;
            Game.Player.Character.FreezePosition = true;
            Game.Player.Character.IsInvincible = true;
            Function.Call(Hash.DISABLE_CELL_PHONE_TURN_ON_THIS_FRAME, true);
        }

        //Exit DUFO
        public static void ExitDUFO()
        {
            //Destroi as cameras
            Dufocam.Destroy();
            Dufocam2.Destroy();
            AimCam.Destroy();
            //Delete CamBase              
            CamBase.Delete();
            //Delete DufoBase
            DufoBase.Delete(); 
            //Player out DUFO
            Inside = false;
            // Resets abduction and the camera cycle so the next entry starts in the normal view,
            // and refreezes the saucer where it stopped.
            abduction = false;
            CamSelected = 0;
            Dufo.FreezePosition = true;
            // Hands the view back to the game's own camera.
            Function.Call(Hash.RENDER_SCRIPT_CAMS, false, false, Dufocam.Handle, false, false);
            Vector3 PMPos = new Vector3(Dufo.Position.X, Dufo.Position.Y, World.GetGroundHeight(Dufo.Position) + 2.0f);
            Game.Player.Character.IsVisible = true;
            // The player reappears 2 units above the ground directly below the saucer.
            Game.Player.Character.Position = PMPos;
            Game.Player.Character.FreezePosition = false;
            Game.Player.Character.IsInvincible = false;
            Game.Player.Character.ClearBloodDamage();
            Game.Player.Character.CanRagdoll = true;
            Function.Call(Hash.DISABLE_CELL_PHONE_TURN_ON_THIS_FRAME, false);
            // A short wait before the exit sound and effects, so they play at the player's new
            // position.
            Script.Wait(100);

            //FX
            Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, -1, "DESPAWN", Game.Player.Character, "BARRY_01_SOUNDSET", 0, 0, false);
            if (!(Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1")))
            {
                Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
            }
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call<int>(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, false, false, false);

            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call<int>(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, false, false, false);

            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call<int>(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, false, false, false);

            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1f); 
        }

        public static void DUFOControls()
        {
            // Movement uses control group 2. Forward and back set the velocity along DufoBase's
            // forward vector and pitch the saucer toward ∓20 degrees; Main then levels it again
            // when the control is released.
            if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly) && Inside)
            {
                Vector3 rotat = new Vector3(-20.0f, Dufo.Rotation.Y, DufoBase.Rotation.Z);
                Dufo.Rotation = Vector3.Lerp(Dufo.Rotation, rotat, 0.1f);
                Dufo.Velocity = DufoBase.ForwardVector * SpeedUFO;
            }
            if (Game.IsControlPressed(2, GTA.Control.MoveDownOnly) && Inside)
            {
                Vector3 rotat = new Vector3(20.0f, Dufo.Rotation.Y, DufoBase.Rotation.Z);
                Dufo.Rotation = Vector3.Lerp(Dufo.Rotation, rotat, 0.1f);
                Dufo.Velocity = DufoBase.ForwardVector * -SpeedUFO;
            }
            if (Game.IsControlPressed(2, GTA.Control.MoveLeftOnly) && Inside)
            {
                Vector3 rotat = new Vector3(Dufo.Rotation.X, -20.0f, DufoBase.Rotation.Z);
                Dufo.Rotation = Vector3.Lerp(Dufo.Rotation, rotat, 0.1f);
                // With forward or back held the strafe adds to the existing velocity instead of
                // replacing it: at SpeedUFO 50, forward plus left gives about 70.7 along the
                // diagonal.
                if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly) || Game.IsControlPressed(2, GTA.Control.MoveDownOnly))
                {
                    Dufo.Velocity += DufoBase.RightVector * -SpeedUFO;
                }
                else
                {
                    Dufo.Velocity = DufoBase.RightVector * -SpeedUFO;
                }
            }
            if (Game.IsControlPressed(2, GTA.Control.MoveRightOnly) && Inside)
            {
                Vector3 rotat = new Vector3(Dufo.Rotation.X, 20.0f, DufoBase.Rotation.Z);
                Dufo.Rotation = Vector3.Lerp(Dufo.Rotation, rotat, 0.1f);
                if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly) || Game.IsControlPressed(2, GTA.Control.MoveDownOnly))
                {
                    Dufo.Velocity += DufoBase.RightVector * SpeedUFO;
                }
                else
                {
                    Dufo.Velocity = DufoBase.RightVector * SpeedUFO;
                }
            }
            // NextCamera cycles 0 → 1 → 2 → 0: step 1 moves the chase camera back to 80 units,
            // step 2 switches to the underside camera, and the return step restores the 50-unit
            // offset and reactivates the chase view.
            if (Game.IsControlJustPressed(2, GTA.Control.NextCamera) && CamSelected == 0 && Inside) //FPV
            {
                Dufocam.Detach();
                Dufocam.AttachTo(CamBase, new Vector3(0, -80, 10));
                CamSelected = 1;
            }
            else if (Game.IsControlJustPressed(2, GTA.Control.NextCamera) && CamSelected == 1 && Inside) //TPV
            {
                Dufocam.IsActive = false;
                AimCam.IsActive = false;
                Dufocam2.IsActive = true;
                CamSelected = 2;
            }
            else if (Game.IsControlJustPressed(2, GTA.Control.NextCamera) && CamSelected == 2 && Inside) //Normal
            {
                Dufocam.Detach();
                Dufocam.AttachTo(CamBase, new Vector3(0, -50, 10));
                Dufocam2.IsActive = false;
                AimCam.IsActive = true;
                Dufocam.IsActive = true;
                CamSelected = 0;
            }
            //Only for keyboards
            if (FENLATO.IsKeyboard && Inside && !(FENLATO.ContEditMenu) && !(FENLATO.KeybEditMenu))
            {

                // Shift climbs and Ctrl descends along the saucer's up vector; as with strafing,
                // they add to the velocity when a move control is held and replace it otherwise.
                if (Game.IsKeyPressed(Keys.ShiftKey) && Inside)
                {
                    if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly) || Game.IsControlPressed(2, GTA.Control.MoveDownOnly) || Game.IsControlPressed(2, GTA.Control.MoveRightOnly) || Game.IsControlPressed(2, GTA.Control.MoveLeftOnly))
                    {
                        Dufo.Velocity += Dufo.UpVector * SpeedUFO;
                    }
                    else
                    {
                        Dufo.Velocity = Dufo.UpVector * SpeedUFO;
                    }
                }
                if (Game.IsKeyPressed(Keys.ControlKey) && Inside)
                {
                    if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly) || Game.IsControlPressed(2, GTA.Control.MoveDownOnly) || Game.IsControlPressed(2, GTA.Control.MoveRightOnly) || Game.IsControlPressed(2, GTA.Control.MoveLeftOnly))
                    {
                        Dufo.Velocity += Dufo.UpVector * -SpeedUFO;
                    }
                    else
                    {
                        Dufo.Velocity = Dufo.UpVector * -SpeedUFO;
                    }
                }
                //Aim Reticle
                if (Game.IsControlPressed(0, GTA.Control.Aim) && Dufocam.IsActive && Inside)
                {
                    // Holding aim activates AimCam only from the chase view; releasing it goes
                    // back to Dufocam.
                    AimCam.IsActive = true;
                }
                else if (!(Game.IsControlPressed(0, GTA.Control.Aim)) && AimCam.IsActive && Inside)
                {
                    AimCam.IsActive = false;
                    Dufocam.IsActive = true;
                }
                //Laser from eyes
                Vector3 laserpos = new Vector3(0,0,0);
                // The projectile leaves from 41 units ahead and 3 below the anchor in the chase
                // view, or from 12 below in the underside view; laserpos keeps its zero value
                // unless one of these two cameras is active.
                if (Dufocam.IsActive && Inside && FENLATO.Created)
                {
                    laserpos = DufoBase.GetOffsetInWorldCoords(new Vector3(0, 41, -3));
                }
                else if (Dufocam2.IsActive && Inside && FENLATO.Created)
                {
                    laserpos = DufoBase.GetOffsetInWorldCoords(new Vector3(0, 0, -12));
                }
                // Rate limit: each shot pushes firetime 100 ms ahead, e.g. a shot at GameTime 5000
                // blocks the next until after 5100.
                if (Game.IsControlPressed(0, GTA.Control.Attack) && Inside && Game.GameTime > firetime)
                {
                    firetime = Game.GameTime + 100;
                    // The projectile is an invisible prop carrying a looped trail effect; its
                    // direction is FENLATO.RotToDir of CamBase's rotation, which Main scales by
                    // 500 on every call.
                    Lasers.Add(World.CreateProp("w_lr_homing_rocket", laserpos, CamBase.Rotation, false, false));
                    Lasers[Lasers.Count - 1].IsVisible = false;
                    Dirs.Add(FENLATO.RotToDir(CamBase.Rotation));
                    if (!(Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1")))
                    {
                        Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
                    }
                    Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                    //Cria a trilha do tiro
                    int trail = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "scr_alien_impact", Lasers[Lasers.Count - 1], 0f, 0f, 0f, 0f, 0f, 0f, 4f,false,false,false);
                    Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, trail, 255f);
                    // The trail handle is appended last, so FireFXL stays index-aligned with
                    // Lasers and Dirs.
                    FireFXL.Add(trail);
                }
            }
        }


        //Controller Controls
        public static void DUFOGamepad()
        {
            //EMP
            if (FENLATO.ButtonJustPressed(EMPBtn)  && !emp)
            {
                // The EMP lasts 2000 ms of game time; a fresh sound id is taken so Specials can
                // stop exactly this sound when the timer ends.
                emptimer = Game.GameTime + 2000;
                emp = true;
                empsoundid = Function.Call<int>(Hash.GET_SOUND_ID);
                Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, empsoundid, "SPECIAL_EVIL_UFO_DEATH_RAY_3", Dufo, 0, false, false, false);
            }
            // The right trigger climbs and the left trigger descends, adding to the velocity when
            // a move control is held and replacing it otherwise, like Shift and Ctrl on the
            // keyboard.
            if (Game.IsControlPressed(2, GTA.Control.ScriptRT) && Inside)
            {
                if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly) || Game.IsControlPressed(2, GTA.Control.MoveDownOnly) || Game.IsControlPressed(2, GTA.Control.MoveRightOnly) || Game.IsControlPressed(2, GTA.Control.MoveLeftOnly))
                {
                    Dufo.Velocity += Dufo.UpVector * SpeedUFO;
                }
                else
                {
                    Dufo.Velocity = Dufo.UpVector * SpeedUFO;
                }
            }
            if (Game.IsControlPressed(2, GTA.Control.ScriptLT) && Inside)
            {
                if (Game.IsControlPressed(2, GTA.Control.MoveUpOnly) || Game.IsControlPressed(2, GTA.Control.MoveDownOnly) || Game.IsControlPressed(2, GTA.Control.MoveRightOnly) || Game.IsControlPressed(2, GTA.Control.MoveLeftOnly))
                {
                    Dufo.Velocity += Dufo.UpVector * -SpeedUFO;
                }
                else
                {
                    Dufo.Velocity = Dufo.UpVector * -SpeedUFO;
                }
            }
            //Aim Reticle
            if (FENLATO.ButtonPressed(AimBtn) && Inside && Dufocam.IsActive && FENLATO.Created)
            {
                // Holding AimBtn switches to AimCam from the chase view; releasing it returns to
                // Dufocam.
                AimCam.IsActive = true;
            }
            else if (!FENLATO.ButtonPressed(AimBtn) && Inside && AimCam.IsActive && FENLATO.Created)
            {
                AimCam.IsActive = false;
                Dufocam.IsActive = true;
            }
            //Laser from eyes
            if (FENLATO.ButtonPressed(ShootBtn) && Inside)
            {
                Vector3 laserpos;
                // The projectile leaves from ahead of the anchor when Dufocam is active and from
                // below it in every other view.
                if (Dufocam.IsActive && Inside && FENLATO.Created)
                {
                    laserpos = DufoBase.GetOffsetInWorldCoords(new Vector3(0, 41, -3));
                }
                else
                {
                    laserpos = DufoBase.GetOffsetInWorldCoords(new Vector3(0, 0, -12));
                }
                // A projectile is added to all three parallel lists and then advanced by Main, as
                // on the keyboard.
                Lasers.Add(World.CreateProp("w_lr_homing_rocket", laserpos, CamBase.Rotation, true, false));
                Lasers[Lasers.Count - 1].IsVisible = false;
                Dirs.Add(FENLATO.RotToDir(CamBase.Rotation));
                if (!(Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1")))
                {
                    Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
                }
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                FireFXL.Add(Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "scr_alien_impact", Lasers[Lasers.Count - 1], 0f, 0f, 0f, 0f, 0f, 0f, 4f, false, false, false));
                Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, FireFXL[FireFXL.Count-1], 255f);
            }
            //Speed Mode
            if (FENLATO.ButtonJustPressed(SpeedBtn) && SpeedMode == 0 && Inside && !abduction)
            {
                // Fast mode cannot be entered while abduction is on; on the gamepad, leaving fast
                // mode sets SpeedUFO to 10.
                SpeedMode = 1;
                SpeedUFO = 200;
                UI.ShowSubtitle("Speed: Fast", 500);
            }
            else if (FENLATO.ButtonJustPressed(SpeedBtn) && SpeedMode == 1 && Inside)
            {
                SpeedMode = 0;
                SpeedUFO = 10;
                UI.ShowSubtitle("Speed: Normal", 500);
            }
            //Ativa modo abdução
            if (FENLATO.ButtonJustPressed(AbductionBtn) && Inside)
            {
                // Toggles abduction; Specials applies the beam only while the saucer is 250 units
                // or less above ground.
                abduction = !abduction;
            }
            //Canhão Destrutivo
            if (FENLATO.ButtonJustPressed(CannonBtn) && Inside && !CannonShoot)
            {
                // A new cannon shot starts only after the previous one has detonated.
                DestructiveCannon();
            }
        }
        //Keyboard
        public static void DUFOKeyboard(KeyEventArgs e)
        {
            // Key events for the special weapons; leaving fast mode from the keyboard sets
            // SpeedUFO to 50, and these checks do not look at Inside.
            if (e.KeyCode == SpeedKey && SpeedMode == 0 && !abduction) //Ativa o boost do UFO
            {
                SpeedMode = 1;
                SpeedUFO = 200;
                UI.ShowSubtitle("Speed: Fast", 500);
            }
            else if (e.KeyCode == SpeedKey && SpeedMode == 1) //Desativa o boost do UFO
            {
                SpeedMode = 0;
                SpeedUFO = 50;
                UI.ShowSubtitle("Speed: Normal", 500);
            }
            // Abduction toggles on each press of the bound key.
            if (e.KeyCode == AbductionKey)
            {
                abduction = !abduction;
            }
            // As with the gamepad, the cannon can only fire when no shot is in flight.
            if (e.KeyCode == CannonKey && !CannonShoot)
            {
                DestructiveCannon();
            }
            if (e.KeyCode == EMPKey && !emp)
            {
                // Same EMP start as the gamepad path: a 2000 ms timer and a stoppable sound.
                emptimer = Game.GameTime + 2000;
                emp = true;
                empsoundid = Function.Call<int>(Hash.GET_SOUND_ID);
                Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, empsoundid, "SPECIAL_EVIL_UFO_DEATH_RAY_3", Dufo, 0, false, false, false);
            }
        }

        //Funções auxiliares
        public static void DestructiveCannon()
        {
            // The cannon starts 6 units below the saucer, and the saucer is stopped so the shot
            // leaves from where it hovers.
            CannonStart = Dufo.GetOffsetInWorldCoords(new Vector3(0, 0, -6f));
            Dufo.Velocity = Vector3.Zero;
            if (!(Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1")))
            {
                Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
            }
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            //Make particle fx
            int id = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_AT_COORD, "scr_alien_charging", CannonStart.X, CannonStart.Y, CannonStart.Z,0f,0f,0f,10f,false,false,false);
            Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, id, 255f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            int id2 = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_AT_COORD, "scr_alien_charging", CannonStart.X, CannonStart.Y, CannonStart.Z, 0f, 0f, 0f, 10f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, id2,255f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            int id3 = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_AT_COORD, "scr_alien_charging", CannonStart.X, CannonStart.Y, CannonStart.Z, 0f, 0f, 0f, 10f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, id3, 255f);
            // Three charging effects play for 300 ms while the script waits, then all three are
            // stopped and removed before the beam prop is created.
            Script.Wait(300);
            Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, id, false);
            Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, id2, false);
            Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, id3, false);
            Function.Call(Hash.REMOVE_PARTICLE_FX, id, false);
            Function.Call(Hash.REMOVE_PARTICLE_FX, id2, false);
            Function.Call(Hash.REMOVE_PARTICLE_FX, id3, false);


            // An invisible prop pitched -90 degrees carries the beam effect; Specials moves it to
            // the ground and detonates it once CannonShoot is set.
            Cannon = World.CreateProp("w_lr_homing_rocket", CannonStart, new Vector3(-90, 0, 0), false, false);
            Cannon.IsVisible = false;
            if (!(Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1")))
            {
                Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
            }
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            beamfx = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "scr_alien_impact", Cannon, 0f, 0f, 0f, 0f, 0f, 0f, 8f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, beamfx, 255f);
            CannonShoot = true;
        }

        //Quando o Menu de botões for usado
        public static void KeyboardMenu()
        {
            //Stop Time
            Game.TimeScale = 0f;
            //DrawMenu
            UIContainer baseu = new UIContainer(new System.Drawing.Point(50, 90), new System.Drawing.Size(280, 220), System.Drawing.Color.Red);
            // The selector box holds FENLATO.seletion first, so the highlight is drawn under the
            // row texts that follow.
            UIContainer seletor = new UIContainer(new System.Drawing.Point(10, 61), new System.Drawing.Size(260, 150), System.Drawing.Color.DarkRed);
            UIRectangle titulo = new UIRectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(280, 60), System.Drawing.Color.Black);
            UIText textutit = new UIText("UFO Mod " + FENLATO.ModVersion, new Point(140, 5), 0.8f, System.Drawing.Color.White, GTA.Font.HouseScript, true);
            UIText textutitle = new UIText("Keyboard Change", new Point(140, 34), 0.6f, System.Drawing.Color.White, GTA.Font.HouseScript, true);
            baseu.Items.Add(titulo);
            baseu.Items.Add(textutit);
            baseu.Items.Add(textutitle);
            baseu.Items.Add(seletor);
            seletor.Items.Add(FENLATO.seletion);

            // Menu Stuffs
            UIText textu = new UIText(String.Format("Abduction: {0}",AbductionKey.ToString()), new Point(10, 0), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne,false);
            UIText textu2 = new UIText(String.Format("DUFO Speed: {0}", SpeedKey.ToString()), new Point(10, 30), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu3 = new UIText(String.Format("Cannon: {0}", CannonKey.ToString()), new Point(10, 60), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu4 = new UIText(String.Format("EMP: {0}", EMPKey.ToString()), new Point(10, 90), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu5 = new UIText("Restore Defaults", new Point(10, 120), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne,false);
            seletor.Items.Add(textu);
            seletor.Items.Add(textu2);
            seletor.Items.Add(textu3);
            seletor.Items.Add(textu4);
            seletor.Items.Add(textu5);
            // Drawing the outer container draws the title bar, texts and selector box with it.
            baseu.Draw();
        }

        //Quando o Menu de Gamepad for usado
        public static void GamepadMenu()
        {
            //Stop Time
            Game.TimeScale = 0f;
            //DrawMenu
            UIContainer baseu = new UIContainer(new System.Drawing.Point(50, 90), new System.Drawing.Size(280, 310), System.Drawing.Color.Red);
            // Eight rows at Y 0 to 210, matching the wrap limits and cases in MenuEditCont.
            UIContainer seletor = new UIContainer(new System.Drawing.Point(10, 61), new System.Drawing.Size(260, 240), System.Drawing.Color.DarkRed);
            UIRectangle titulo = new UIRectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(280, 60), System.Drawing.Color.Black);
            UIText textutit = new UIText("UFO Mod " + FENLATO.ModVersion, new Point(140, 5), 0.8f, System.Drawing.Color.White, GTA.Font.HouseScript, true);
            UIText textutitle = new UIText("Gamepad Change", new Point(140, 34), 0.6f, System.Drawing.Color.White, GTA.Font.HouseScript, true);
            baseu.Items.Add(titulo);
            baseu.Items.Add(textutit);
            baseu.Items.Add(textutitle);
            baseu.Items.Add(seletor);
            seletor.Items.Add(FENLATO.seletion);
            // Menu Stuffs
            UIText textu = new UIText(String.Format("Abduction: {0}", AbductionBtn.ToString()), new Point(10, 0), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu2 = new UIText(String.Format("DUFO Speed: {0}", SpeedBtn.ToString()), new Point(10, 30), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu3 = new UIText(String.Format("Cannon: {0}", CannonBtn.ToString()), new Point(10, 60), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu4 = new UIText(String.Format("Shoot: {0}", ShootBtn.ToString()), new Point(10, 90), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu5 = new UIText(String.Format("Aim: {0}", AimBtn.ToString()), new Point(10, 120), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu6 = new UIText(String.Format("EMP: {0}", EMPBtn.ToString()), new Point(10, 150), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu7 = new UIText(String.Format("Enter/Exit DUFO: {0}",EnExBtn.ToString()), new Point(10, 180), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            UIText textu8 = new UIText("Restore Defaults", new Point(10, 210), 0.6f, System.Drawing.Color.White, GTA.Font.ChaletComprimeCologne, false);
            seletor.Items.Add(textu);
            seletor.Items.Add(textu2);
            seletor.Items.Add(textu3);
            seletor.Items.Add(textu4);
            seletor.Items.Add(textu5);
            seletor.Items.Add(textu6);
            seletor.Items.Add(textu7);
            seletor.Items.Add(textu8);
            baseu.Draw();
        }
        //Menu Controls
        public static void MenuControls(KeyEventArgs e)
        {
            //Teclado
            if (e.KeyCode == Keys.NumPad0 && FENLATO.MenuShow)
            {
                // NumPad0 closes the main menu, but only while it is showing.
                FENLATO.MenuShow = false;
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "CANCEL", "HUD_FREEMODE_SOUNDSET", 1);
            }
            if (e.KeyCode == Keys.NumPad7)
            {
                // NumPad7 clears FENLATO.MenuDUFO and recolours the selection bar.
                FENLATO.MenuDUFO = false;
                FENLATO.seletion.Color = Color.ForestGreen;
            }
            //UP
            if (e.KeyCode == Keys.NumPad2)
            {
                // The selection moves in 30-pixel rows from Y 0 to 210 and wraps: NumPad2 at 210
                // goes to 0, and NumPad8 at 0 goes to 210.
                if (FENLATO.seletion.Position.Y < 210)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, FENLATO.seletion.Position.Y + 30);
                }
                else if (FENLATO.seletion.Position.Y == 210)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 0);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //DOWN
            else if (e.KeyCode == Keys.NumPad8)
            {
                if (FENLATO.seletion.Position.Y > 0)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, FENLATO.seletion.Position.Y - 30);
                }
                else if (FENLATO.seletion.Position.Y == 0)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 210);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //LEFT
            else if (e.KeyCode == Keys.NumPad4)
            {
                IniFile iniFile = new IniFile(FENLATO.Inipath);
                // The row's Y position picks the setting: 60 mouse speed, 90 control speed, 120
                // aim size; on any other row only the sound plays. Each change is written to the
                // INI file at once.
                switch (FENLATO.seletion.Position.Y)
                {
                    case 60: //Mouse Speed
                        // Mouse speed drops by 5 while it is above 5, e.g. 10 → 5, after which it
                        // stays at 5.
                        if (mousespeed > 5)
                        {
                            mousespeed = mousespeed - 5;
                            iniFile.IniWriteValue("Settings", "DUFOMouseSpeed", mousespeed.ToString());
                        }
                        break;
                    case 90: //Control Speed
                        if (controlspeed > 2)
                        {
                            controlspeed = controlspeed - 2;
                            iniFile.IniWriteValue("Settings", "DUFOControlSpeed", controlspeed.ToString());
                        }
                        break;
                    case 120: //AIM Size
                        // Aim size drops by 2 while it is above 0, so from the default 10 it
                        // reaches 0 after five presses.
                        if (AimSize > 0)
                        {
                            AimSize = AimSize - 2;
                            iniFile.IniWriteValue("Settings", "DUFOAimSize", AimSize.ToString());
                        }
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_LEFT_RIGHT", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //RIGHT
            else if (e.KeyCode == Keys.NumPad6)
            {
                IniFile iniFile = new IniFile(FENLATO.Inipath);
                switch (FENLATO.seletion.Position.Y)
                {
                    case 60: //Mouse Speed
                        // Mouse speed rises by 5 while below 100, so from the default 40 it stops
                        // at 100; control speed rises by 2 while below 20 (6 → 20), and aim size
                        // by 2 while below 20 (10 → 20).
                        if (mousespeed < 100)
                        {
                            mousespeed = mousespeed + 5;
                            iniFile.IniWriteValue("Settings", "DUFOMouseSpeed", mousespeed.ToString());
                        }
                        break;
                    case 90: //Control Speed
                        if (controlspeed < 20)
                        {
                            controlspeed = controlspeed + 2;
                            iniFile.IniWriteValue("Settings", "DUFOControlSpeed", controlspeed.ToString());
                        }
                        break;
                    case 120: //AIM Size
                        if (AimSize < 20)
                        {
                            AimSize = AimSize + 2;
                            iniFile.IniWriteValue("Settings", "DUFOAimSize", AimSize.ToString());
                        }
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_LEFT_RIGHT", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //CHOOSE
            if (e.KeyCode == Keys.NumPad5)
            {
                // Rows: 0 enables or disables the saucer, 30 calls it to the player, 150 and 180
                // open the keyboard and gamepad edit menus, and 210 restores the defaults.
                switch (FENLATO.seletion.Position.Y)
                {
                    case 0:
                        // The saucer can only be toggled from outside, because DestroyDUFO removes
                        // neither cameras nor anchors.
                        if (!(Inside))
                        {
                            if (!Enable)
                            {
                                CreateDUFO();
                            }
                            else
                            {
                                DestroyDUFO();
                            }
                            Enable = !Enable;
                        }
                        else
                        { UI.ShowSubtitle("Get out of DUFO to disable it",1000); }
                        break;
                    case 30:
                        if (!(Enable))
                        {
                            UI.ShowSubtitle("DUFO is disabled");
                        }
                        else
                        {
                            // Main performs the teleport on its next call and clears the flag.
                            GoToPlayer = true;
                        }
                        break;
                    case 150:
                        // Each edit menu is opened with the selection reset to the top row, since
                        // the edit menus use fewer or different rows.
                        FENLATO.MenuShow = false;
                        FENLATO.KeybEditMenu = true;
                        FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 0);
                        break;
                    case 180:
                        FENLATO.MenuShow = false;
                        FENLATO.ContEditMenu = true;
                        FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 0);
                        break;
                    case 210:
                        // Defaults are mouse speed 40, control speed 6 and aim size 10, set in
                        // memory and in the INI file together.
                        IniFile iniFile = new IniFile(FENLATO.Inipath);
                        mousespeed = 40;
                        controlspeed = 6;
                        AimSize = 10;
                        iniFile.IniWriteValue("Settings", "DUFOMouseSpeed", "40");
                        iniFile.IniWriteValue("Settings", "DUFOControlSpeed", "6");
                        iniFile.IniWriteValue("Settings", "DUFOAimSize", "10");
                        break;

                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "SELECT", "HUD_FREEMODE_SOUNDSET", 1);
            }
        }
        //Menu edit Keyboard
        public static void MenuEditKeyb(KeyEventArgs e)
        {
            // NumPad0 returns to the main menu only while no key capture is pending, so it cannot
            // cancel an edit halfway.
            if (e.KeyCode == Keys.NumPad0 && FENLATO.KeybEditMenu && !(FENLATO.EditKey))
            {
                FENLATO.KeybEditMenu = false;
                FENLATO.MenuShow = true;
                FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 0);
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "CANCEL", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //UP
            if (e.KeyCode == Keys.NumPad2)
            {
                // The five keyboard rows wrap between Y 0 and 120.
                if (FENLATO.seletion.Position.Y < 120)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, FENLATO.seletion.Position.Y + 30);
                }
                else if (FENLATO.seletion.Position.Y == 120)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 0);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //DOWN
            else if (e.KeyCode == Keys.NumPad8)
            {
                if (FENLATO.seletion.Position.Y > 0)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, FENLATO.seletion.Position.Y - 30);
                }
                else if (FENLATO.seletion.Position.Y == 0)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 120);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //CHOOSE
            if (e.KeyCode == Keys.NumPad5)
            {
                IniFile iniFile = new IniFile(FENLATO.Inipath);
                // Rows 0 to 90 hand FENLATO the name of the binding to capture through KeyToEdit
                // and set EditKey; row 120 restores the defaults.
                switch (FENLATO.seletion.Position.Y)
                {
                    case 0:
                        FENLATO.KeyToEdit = "Abduction";
                        FENLATO.EditKey = true;
                        break;
                    case 30:
                        FENLATO.KeyToEdit = "Speed";
                        FENLATO.EditKey = true;
                        break;
                    case 60:
                        FENLATO.KeyToEdit = "Cannon";
                        FENLATO.EditKey = true;
                        break;
                    case 90:
                        FENLATO.KeyToEdit = "EMP";
                        FENLATO.EditKey = true;
                        break;
                    case 120:
                        // The default keys are saved as their integer Keys values in the
                        // KeyboardDUFO section.
                        EMPKey = Keys.R;
                        AbductionKey = Keys.F;
                        CannonKey = Keys.Space;
                        SpeedKey = Keys.Tab;
                        iniFile.IniWriteValue("KeyboardDUFO", "EMP", ((int)EMPKey).ToString());
                        iniFile.IniWriteValue("KeyboardDUFO", "Abduction", ((int)AbductionKey).ToString());
                        iniFile.IniWriteValue("KeyboardDUFO", "Cannon", ((int)CannonKey).ToString());
                        iniFile.IniWriteValue("KeyboardDUFO", "Speed", ((int)SpeedKey).ToString());
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "SELECT", "HUD_FREEMODE_SOUNDSET", 1);
            }
        }
        //Menu edit Controls
        public static void MenuEditCont(KeyEventArgs e)
        {
            // As in the keyboard editor, leaving is blocked while a capture is pending.
            if (e.KeyCode == Keys.NumPad0 && FENLATO.ContEditMenu && !(FENLATO.EditKey))
            {
                FENLATO.ContEditMenu = false;
                FENLATO.MenuShow = true;
                FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 0);
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "CANCEL", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //UP
            if (e.KeyCode == Keys.NumPad2)
            {
                // The eight gamepad rows wrap between Y 0 and 210.
                if (FENLATO.seletion.Position.Y < 210)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, FENLATO.seletion.Position.Y + 30);
                }
                else if (FENLATO.seletion.Position.Y == 210)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 0);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //DOWN
            else if (e.KeyCode == Keys.NumPad8)
            {
                if (FENLATO.seletion.Position.Y > 0)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, FENLATO.seletion.Position.Y - 30);
                }
                else if (FENLATO.seletion.Position.Y == 0)
                {
                    FENLATO.seletion.Position = new System.Drawing.Point(FENLATO.seletion.Position.X, 210);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            //CHOOSE
            if (e.KeyCode == Keys.NumPad5)
            {
                IniFile iniFile = new IniFile(FENLATO.Inipath);
                // Rows 0 to 180 name the binding to capture, in the same order as the rows
                // GamepadMenu draws; row 210 restores the defaults.
                switch (FENLATO.seletion.Position.Y)
                {
                    case 0:
                        FENLATO.KeyToEdit = "Abduction";
                        FENLATO.EditKey = true;
                        break;
                    case 30:
                        FENLATO.KeyToEdit = "Speed";
                        FENLATO.EditKey = true;
                        break;
                    case 60:
                        FENLATO.KeyToEdit = "Cannon";
                        FENLATO.EditKey = true;
                        break;
                    case 90:
                        FENLATO.KeyToEdit = "Shoot";
                        FENLATO.EditKey = true;
                        break;
                    case 120:
                        FENLATO.KeyToEdit = "Aim";
                        FENLATO.EditKey = true;
                        break;
                    case 150:
                        FENLATO.KeyToEdit = "EMP";
                        FENLATO.EditKey = true;
                        break;
                    case 180:
                        FENLATO.KeyToEdit = "EnEx";
                        FENLATO.EditKey = true;
                        break;
                    case 210:
                        // Default buttons are saved as integer values in the GamepadDUFO section;
                        // EMPBtn is written under the entry named Call.
                        EMPBtn = Buttons.B;
                        AbductionBtn = Buttons.DPad_Up;
                        CannonBtn = Buttons.DPad_Down;
                        SpeedBtn = Buttons.LS;
                        ShootBtn = Buttons.RB;
                        EnExBtn = Buttons.Y;
                        AimBtn = Buttons.LB;
                        iniFile.IniWriteValue("GamepadDUFO", "Call", ((int)EMPBtn).ToString());
                        iniFile.IniWriteValue("GamepadDUFO", "Abduction", ((int)AbductionBtn).ToString());
                        iniFile.IniWriteValue("GamepadDUFO", "Cannon", ((int)CannonBtn).ToString());
                        iniFile.IniWriteValue("GamepadDUFO", "Speed", ((int)SpeedBtn).ToString());
                        iniFile.IniWriteValue("GamepadDUFO", "Shoot", ((int)ShootBtn).ToString());
                        iniFile.IniWriteValue("GamepadDUFO", "Aim", ((int)AimBtn).ToString());
                        iniFile.IniWriteValue("GamepadDUFO", "EnterExit", ((int)EnExBtn).ToString());
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "SELECT", "HUD_FREEMODE_SOUNDSET", 1);
            }
        }
    }


}
