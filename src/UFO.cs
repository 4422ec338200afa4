/*
 * Keeps one flyable prop in the game world near the player and lets the player board it, steer it
 * with keyboard or gamepad, fire projectiles, lift nearby peds and vehicles, and drop a ground
 * strike, with an on-screen settings menu backed by an INI file. The constructor loads or rewrites
 * the settings and hooks UFO_Tick and UFO_KeyDown. Each tick spawns the prop if it is missing,
 * then runs MainFunction, UFOMenus, Specials and UFOControls, refreshes the input-device flag and,
 * on a gamepad, runs UFOController; keyboard bindings and menu navigation run from key events
 * instead. All state lives in fields shared by both paths: Inside gates flight, the three cameras
 * and the two invisible pivot props exist only between EnterUFO and ExitUFO, and three parallel
 * lists track projectiles in flight.
 */
using GTA;
using GTA.Native;
using GTA.Math;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using INI;
using Control = GTA.Control;

namespace FENLATO
{
    /// <summary>
    /// The methods pass nothing to each other directly; every handler reads and writes the fields
    /// below, so the order in which UFO_Tick calls them decides which values each one sees.
    /// </summary>
    public class UFO : GTA.Script
    {
        //Variaveis

        #region Variaveis

        //UFO
        bool Created = false;
        /// <summary>
        /// Inside is true between EnterUFO and ExitUFO, and while it is set MainFunction
        /// dereferences the cameras and the CamBase and UfoBase props on every tick. Created, just
        /// above, is false only before the first tick and after J deletes the prop; the next tick
        /// then spawns a new one.
        /// </summary>
        bool Inside = false;
        /// <summary>
        /// Set by the call-UFO binding and consumed by the next MainFunction, which moves the prop
        /// above the player and clears the flag.
        /// </summary>
        bool GoToPlayer = false;
        /// <summary>
        /// Toggled by the abduction binding. Specials acts on it only while the prop is at most 250
        /// above ground, and ExitUFO clears it.
        /// </summary>
        bool abduction = false;
        /// <summary>
        /// 0 is normal speed and 1 is fast. The speed bindings keep SpeedUFO at 10 or 200 to match,
        /// and Specials forces mode 0 while abduction runs.
        /// </summary>
        int SpeedMode = 0;
        /// <summary>
        /// Force magnitude that every movement input applies per tick, both horizontally and
        /// vertically.
        /// </summary>
        float SpeedUFO = 10;

        //UFO Sistemes
        bool IsKeyboard = true;
        /// <summary>
        /// Position in the camera cycle stepped by the next-camera control in UFOControls: 0 is the
        /// chase camera 50 behind, 1 the chase camera 80 behind, 2 the camera under the prop.
        /// ExitUFO resets it to 0.
        /// </summary>
        int CamSelected = 0;
        /// <summary>
        /// Multiplier for look input in UFOMain, copied each tick from mousespeed or controlspeed
        /// depending on the device detected.
        /// </summary>
        int CamSensibility;
        /// <summary>
        /// Projectile props in flight. Lasers, FireFXL and Dirs are parallel lists, so index i of
        /// each belongs to the same shot, and they must always be appended to and removed from
        /// together.
        /// </summary>
        List<Prop> Lasers = new List<Prop>();
        /// <summary>
        /// Handle of the looped particle effect attached to each shot, stopped when that shot ends.
        /// </summary>
        List<int> FireFXL = new List<int>();
        /// <summary>
        /// Travel direction of each shot, fixed at launch from CamBase's rotation by RotToDir.
        /// </summary>
        List<Vector3> Dirs = new List<Vector3>();
        /// <summary>
        /// Degrees added to the prop's heading on each piloted tick; the settings menu keeps it
        /// between 0 and 10.
        /// </summary>
        int RotSpeed;
        /// <summary>
        /// Side length in pixels of the square reticle drawn while the under camera or the aim
        /// camera is active; the menu steps it by 2 up to 20.
        /// </summary>
        int AimSize;
        /// <summary>
        /// True from DestructiveCannon until Specials detonates the strike; while it is set, a new
        /// cannon shot is refused.
        /// </summary>
        bool CannonShoot = false;
        /// <summary>
        /// Set when parsing the INI throws, so the defaults block rewrites the file; it is cleared
        /// once the defaults are written.
        /// </summary>
        bool inierror = false;

        //Objetos
        Prop ufo, CamBase, UfoBase, Cannon;
        /// <summary>
        /// Ufocam is the chase camera attached to CamBase, Ufocam2 looks from under the prop, and
        /// AimCam sits ahead of UfoBase. All three are created in EnterUFO and destroyed in
        /// ExitUFO.
        /// </summary>
        Camera Ufocam, Ufocam2, AimCam;
        /// <summary>
        /// Handle of the looped beam effect on the cannon prop, started in DestructiveCannon and
        /// stopped by Specials when the strike lands.
        /// </summary>
        int beamfx;

        //Settings
        string Inipath = Application.StartupPath + @"\scripts\FENLATO.ini";
        /// <summary>
        /// Look sensitivities for mouse and gamepad. The settings menu keeps them at 5 to 100 in
        /// steps of 5 and 2 to 20 in steps of 2.
        /// </summary>
        int mousespeed, controlspeed;
        /// <summary>
        /// MenuShow, KeybEditMenu and ContEditMenu select which menu is drawn and which one gets
        /// navigation keys. EditKey means the next key or button press is captured as a new
        /// binding.
        /// </summary>
        bool MenuShow = false, KeybEditMenu = false, ContEditMenu = false, EditKey = false;
        /// <summary>
        /// Keyboard bindings, persisted as integer key codes in the Keyboard section.
        /// </summary>
        Keys AbductionKey, UFOSpeedKey, CannonKey, CallUFOKey;
        /// <summary>
        /// Gamepad bindings, persisted as the integer value of each Buttons member in the Gamepad
        /// section.
        /// </summary>
        Buttons AbductionBtn, UFOSpeedBtn, CannonBtn, CallUFOBtn, ShootBtn, EnExBtn, AimBtn;
        /// <summary>
        /// Name of the binding waiting for a new key or button. These strings must match the case
        /// labels in EditKeyMode and EditButtonMode.
        /// </summary>
        string KeyToEdit;

        //Menu
        UIRectangle seletion = new UIRectangle(new Point(0, 0), new Size(260, 30), Color.ForestGreen);

        /// <summary>
        /// Each member's value is passed unchanged as a control index to the control-state natives
        /// in group 2, and it is written to the INI as that integer.
        /// </summary>
        private enum Buttons
        {
            A = 223,
            B = 225,
            X = 224,
            Y = 222,
            LB = 226,
            RB = 227,
            LT = 228,
            RT = 229,
            LS = 230,
            RS = 231,
            Select = 236,
            DPad_Left = 234,
            DPad_Right = 235,
            DPad_Up = 232,
            DPad_Down = 233
        }

        #endregion

        /// <summary>
        /// Wires the tick and key handlers, then loads settings in three passes. A file whose
        /// MouseSpeed entry reads empty is deleted, a remaining file is parsed, and if no file is
        /// left or parsing failed every setting is reset to its default and written back.
        /// </summary>
        public UFO()
        {
            Tick += new EventHandler(UFO_Tick);
            // Asks for a tick every 10 ms. Per-tick amounts such as rotation, velocity damping and
            // cannon travel all scale with how often ticks arrive.
            this.Interval = 10;
            KeyDown += new KeyEventHandler(UFO_KeyDown);

            // A file without a MouseSpeed value is removed here, so the next check treats it as
            // absent and it is rewritten with defaults.
            if (File.Exists(Inipath))
            {
                IniFile Settings = new IniFile(Inipath);
                string mouse = Settings.IniReadValue("Settings", "MouseSpeed");
                if (mouse == "")
                {
                    File.Delete(Inipath);
                }
            }

            if (File.Exists(Inipath))
            {
                IniFile Settings = new IniFile(Inipath);
                // Int32.Parse throws on a missing or non-numeric entry. That sets inierror, and the
                // defaults below are written over the file.
                try
                {
                    mousespeed = Int32.Parse(Settings.IniReadValue("Settings", "MouseSpeed"));
                    controlspeed = Int32.Parse(Settings.IniReadValue("Settings", "ControlSpeed"));
                    RotSpeed = Int32.Parse(Settings.IniReadValue("Settings", "RotationSpeed"));
                    AimSize = Int32.Parse(Settings.IniReadValue("Settings", "AimSize"));

                    // Keys and buttons are stored as plain integers and cast straight back to
                    // their enums; a number with no matching enum member still casts without an
                    // error.
                    CallUFOKey = (Keys)Int32.Parse(Settings.IniReadValue("Keyboard", "CallUFO"));
                    AbductionKey = (Keys)Int32.Parse(Settings.IniReadValue("Keyboard", "Abduction"));
                    CannonKey = (Keys)Int32.Parse(Settings.IniReadValue("Keyboard", "Cannon"));
                    UFOSpeedKey = (Keys)Int32.Parse(Settings.IniReadValue("Keyboard", "UFOSpeed"));

                    CallUFOBtn = (Buttons)Int32.Parse(Settings.IniReadValue("Gamepad", "CallUFO"));
                    AbductionBtn = (Buttons)Int32.Parse(Settings.IniReadValue("Gamepad", "Abduction"));
                    CannonBtn = (Buttons)Int32.Parse(Settings.IniReadValue("Gamepad", "Cannon"));
                    UFOSpeedBtn = (Buttons)Int32.Parse(Settings.IniReadValue("Gamepad", "UFOSpeed"));
                    ShootBtn = (Buttons)Int32.Parse(Settings.IniReadValue("Gamepad", "Shoot"));
                    AimBtn = (Buttons)Int32.Parse(Settings.IniReadValue("Gamepad", "Aim"));
                    EnExBtn = (Buttons)Int32.Parse(Settings.IniReadValue("Gamepad", "EnterExit"));
                }
                catch (FormatException)
                {
                    inierror = true;
                }
            }
            // Reached on first run, after the deletion above, or when inierror is set. Writing
            // every entry here means the next load finds a complete file.
            if (!File.Exists(Inipath) || inierror)
            {
                IniFile Settings = new IniFile(Inipath);
                mousespeed = 40;
                controlspeed = 6;
                RotSpeed = 5;
                AimSize = 10;
                Settings.IniWriteValue("Settings", "MouseSpeed", "40");
                Settings.IniWriteValue("Settings", "ControlSpeed", "6");
                Settings.IniWriteValue("Settings", "RotationSpeed", "5");
                Settings.IniWriteValue("Settings", "AimSize", "10");

                // Default keys: U calls the prop, F toggles abduction, Space fires the cannon and
                // Tab toggles speed. Each is written as its integer code so the parse above can
                // cast it back.
                CallUFOKey = Keys.U;
                AbductionKey = Keys.F;
                CannonKey = Keys.Space;
                UFOSpeedKey = Keys.Tab;
                Settings.IniWriteValue("Keyboard", "CallUFO", ((int)CallUFOKey).ToString());
                Settings.IniWriteValue("Keyboard", "Abduction", ((int)AbductionKey).ToString());
                Settings.IniWriteValue("Keyboard", "Cannon", ((int)CannonKey).ToString());
                Settings.IniWriteValue("Keyboard", "UFOSpeed", ((int)UFOSpeedKey).ToString());

                // Default gamepad bindings, written as the integer values of the enum members.
                CallUFOBtn = Buttons.RS;
                AbductionBtn = Buttons.DPad_Up;
                CannonBtn = Buttons.DPad_Down;
                UFOSpeedBtn = Buttons.LS;
                ShootBtn = Buttons.RB;
                EnExBtn = Buttons.Y;
                AimBtn = Buttons.LB;
                Settings.IniWriteValue("Gamepad", "CallUFO", ((int)CallUFOBtn).ToString());
                Settings.IniWriteValue("Gamepad", "Abduction", ((int)AbductionBtn).ToString());
                Settings.IniWriteValue("Gamepad", "Cannon", ((int)CannonBtn).ToString());
                Settings.IniWriteValue("Gamepad", "UFOSpeed", ((int)UFOSpeedBtn).ToString());
                Settings.IniWriteValue("Gamepad", "Shoot", ((int)ShootBtn).ToString());
                Settings.IniWriteValue("Gamepad", "Aim", ((int)AimBtn).ToString());
                Settings.IniWriteValue("Gamepad", "EnterExit", ((int)EnExBtn).ToString());
                inierror = false;
            }
        }


        /// <summary>
        /// The first tick, and the first tick after a delete, only spawns the prop; every later
        /// tick runs the handlers in a fixed order. IsKeyboard is refreshed after MainFunction and
        /// UFOControls have run, so those two see the device detected on the previous tick.
        /// </summary>
        private void UFO_Tick(object sender, EventArgs e)
        {
            if (!Created)
            {    //Criar o UFO
                // The spawn point is 40 units above the player in the player's own frame. The prop
                // is frozen there so it hangs in place until EnterUFO unfreezes it.
                Vector3 Coords = Game.Player.Character.GetOffsetInWorldCoords(new Vector3(0, 0, 40));
                int ufohash = Function.Call<int>(Hash.GET_HASH_KEY, "p_spinning_anus_s");
                ufo = Function.Call<Prop>(Hash.CREATE_OBJECT_NO_OFFSET, ufohash, Coords.X, Coords.Y, Coords.Z, false, false, true);
                ufo.FreezePosition = true;
                Created = true;
            }
            else
            {//Funçao principal
                // Runs first so that the prop, the pivots and the projectiles have moved before
                // the menus and the specials use their positions.
                MainFunction();

                UFOMenus();

                Specials();

                UFOControls();

                // Reads whether the last input on control group 2 came from keyboard and mouse.
                // The result chooses the sensitivity below and decides whether UFOController runs.
                IsKeyboard = Function.Call<bool>(Hash.IS_USING_KEYBOARD, 2);

                // CamSensibility is set after MainFunction has already called UFOMain, so a device
                // switch changes the look speed from the next tick on.
                if (!IsKeyboard)
                {
                    CamSensibility = controlspeed;
                    // Gamepad flight is suspended while a rebind menu is open, so button presses
                    // go only to the menu.
                    if (!ContEditMenu && !KeybEditMenu)
                    {
                        UFOController();
                    }
                }
                else
                {
                    CamSensibility = mousespeed;
                }

                //Modo de Edição de Keyboard e Gamepad
                if (EditKey && KeybEditMenu)
                {
                    // Only the prompt is drawn here; the key itself arrives through UFO_KeyDown
                    // and EditKeyMode.
                    UIText edit = new UIText("Press a Key to Change or Backspace to Cancel", new Point(UI.WIDTH / 2, (UI.HEIGHT / 2)), 1.0f, Color.IndianRed, GTA.Font.ChaletLondon, true);
                    edit.Draw();
                }
                else if (EditKey && ContEditMenu)
                {
                    UIText edit = new UIText("Press a Button to Change or Backspace to Cancel", new Point(UI.WIDTH / 2, (UI.HEIGHT / 2)), 1.0f, Color.IndianRed, GTA.Font.ChaletLondon, true);
                    edit.Draw();
                    // Every Buttons member is polled each tick. The first just-pressed one that
                    // passes EditButtonMode's filter is stored and clears EditKey and KeyToEdit,
                    // so any later match in the same loop finds no case to write.
                    foreach (Buttons button in Enum.GetValues(typeof(Buttons)))
                    {
                        if (Function.Call<bool>(Hash.IS_DISABLED_CONTROL_JUST_PRESSED, 2, (int)button))
                        {
                            EditButtonMode(button, KeyToEdit);
                        }
                    }
                }
            }





        }

        /// <summary>
        /// Rebuilds and draws the open menu from the current field values on every tick. The main
        /// menu sets the game time scale to 1 and the rebind menus set it to 0, so leaving a rebind
        /// menu with NumPad0, which reopens the main menu, is what restores normal time. The shared
        /// seletion rectangle is added to each submenu, so its Y value also marks the highlighted
        /// row.
        /// </summary>
        private void UFOMenus()
        { //Interface
            if (MenuShow && !KeybEditMenu && !ContEditMenu)
            {
                //Menu Principal
                Game.TimeScale = 1.0f;
                // Main menu: seven rows, 30 pixels apart, at Y 0 to 180, matching the cases
                // handled in MenuControls.
                UIContainer Menu = new UIContainer(new Point(50, 90), new Size(280, 280), Color.Green);
                UIContainer subMenu = new UIContainer(new Point(10, 61), new Size(260, 210), Color.DarkGreen);
                UIRectangle tituloMenu = new UIRectangle(new Point(0, 0), new Size(280, 60), Color.Black);
                UIText titulo = new UIText("UFO Mod v1.1", new Point((280 / 2), 5), 0.8f, Color.White, GTA.Font.HouseScript, true);
                UIText subTitulo = new UIText("Settings", new Point((280 / 2), 34), 0.6f, Color.White, GTA.Font.HouseScript, true);
                Menu.Items.Add(tituloMenu);
                Menu.Items.Add(titulo);
                Menu.Items.Add(subTitulo);
                Menu.Items.Add(subMenu);

                subMenu.Items.Add(seletion);

                UIText mouseSpeedText = new UIText(String.Format("Mouse Sensitivity: {0}", mousespeed), new Point(10, 0), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText gamepadSpeedText = new UIText(String.Format("Gamepad Sensitivity: {0}", controlspeed), new Point(10, 30), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText rotationSpeedText = new UIText(String.Format("Rotation Speed: {0}", RotSpeed), new Point(10, 60), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText reticleSizeText = new UIText(String.Format("Reticle Size: {0}", AimSize), new Point(10, 90), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText changeKeyboardText = new UIText("Change Keyboard", new Point(10, 120), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText changeGamepadText = new UIText("Change Gamepad", new Point(10, 150), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText restoreText = new UIText("Restore Defaults", new Point(10, 180), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);

                subMenu.Items.Add(mouseSpeedText);
                subMenu.Items.Add(gamepadSpeedText);
                subMenu.Items.Add(rotationSpeedText);
                subMenu.Items.Add(reticleSizeText);
                subMenu.Items.Add(changeKeyboardText);
                subMenu.Items.Add(changeGamepadText);
                subMenu.Items.Add(restoreText);

                Menu.Draw();
            }

            if (KeybEditMenu && !MenuShow)
            {
                Game.TimeScale = 0.0f;
                // Keyboard rebind menu: five rows at Y 0 to 120, matching MenuEditKeyb.
                UIContainer Menu = new UIContainer(new Point(50, 90), new Size(280, 220), Color.Green);
                UIContainer subMenu = new UIContainer(new Point(10, 61), new Size(260, 150), Color.DarkGreen);
                UIRectangle tituloMenu = new UIRectangle(new Point(0, 0), new Size(280, 60), Color.Black);
                UIText titulo = new UIText("UFO Mod v1.1", new Point((280 / 2), 5), 0.8f, Color.White, GTA.Font.HouseScript, true);
                UIText subTitulo = new UIText("Keyboard Change", new Point((280 / 2), 34), 0.6f, Color.White, GTA.Font.HouseScript, true);
                Menu.Items.Add(tituloMenu);
                Menu.Items.Add(titulo);
                Menu.Items.Add(subTitulo);
                Menu.Items.Add(subMenu);

                subMenu.Items.Add(seletion);

                UIText abductionText = new UIText(String.Format("Abduction: {0}", AbductionKey.ToString()), new Point(10, 0), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText speedText = new UIText(String.Format("UFO Speed: {0}", UFOSpeedKey.ToString()), new Point(10, 30), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText cannonText = new UIText(String.Format("Cannon: {0}", CannonKey.ToString()), new Point(10, 60), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText callText = new UIText(String.Format("Call UFO: {0}", CallUFOKey.ToString()), new Point(10, 90), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText restoreText = new UIText("Restore Defaults", new Point(10, 120), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);

                subMenu.Items.Add(abductionText);
                subMenu.Items.Add(speedText);
                subMenu.Items.Add(cannonText);
                subMenu.Items.Add(callText);
                subMenu.Items.Add(restoreText);

                Menu.Draw();
            }

            if (ContEditMenu && !MenuShow)
            {
                Game.TimeScale = 0.0f;
                // Gamepad rebind menu: eight rows at Y 0 to 210, matching MenuEditCont.
                UIContainer Menu = new UIContainer(new Point(50, 90), new Size(280, 310), Color.Green);
                UIContainer subMenu = new UIContainer(new Point(10, 61), new Size(260, 240), Color.DarkGreen);
                UIRectangle tituloMenu = new UIRectangle(new Point(0, 0), new Size(280, 60), Color.Black);
                UIText titulo = new UIText("UFO Mod v1.1", new Point((280 / 2), 5), 0.8f, Color.White, GTA.Font.HouseScript, true);
                UIText subTitulo = new UIText("Gamepad Change", new Point((280 / 2), 34), 0.6f, Color.White, GTA.Font.HouseScript, true);
                Menu.Items.Add(tituloMenu);
                Menu.Items.Add(titulo);
                Menu.Items.Add(subTitulo);
                Menu.Items.Add(subMenu);

                subMenu.Items.Add(seletion);

                UIText abductionText = new UIText(String.Format("Abduction: {0}", AbductionBtn.ToString()), new Point(10, 0), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText speedText = new UIText(String.Format("UFO Speed: {0}", UFOSpeedBtn.ToString()), new Point(10, 30), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText cannonText = new UIText(String.Format("Cannon: {0}", CannonBtn.ToString()), new Point(10, 60), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText shootText = new UIText(String.Format("Shoot: {0}", ShootBtn.ToString()), new Point(10, 90), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText aimText = new UIText(String.Format("Aim: {0}", AimBtn.ToString()), new Point(10, 120), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText callText = new UIText(String.Format("Call UFO: {0}", CallUFOBtn.ToString()), new Point(10, 150), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText enterExitText = new UIText(String.Format("Enter/Exit UFO: {0}", EnExBtn.ToString()), new Point(10, 180), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);
                UIText restoreText = new UIText("Restore Defaults", new Point(10, 210), 0.6f, Color.White, GTA.Font.ChaletComprimeCologne, false);

                subMenu.Items.Add(abductionText);
                subMenu.Items.Add(speedText);
                subMenu.Items.Add(cannonText);
                subMenu.Items.Add(shootText);
                subMenu.Items.Add(aimText);
                subMenu.Items.Add(callText);
                subMenu.Items.Add(enterExitText);
                subMenu.Items.Add(restoreText);

                Menu.Draw();
            }
        }

        /// <summary>
        /// Per-tick world update. It handles a pending call, shows the boarding prompt and spins
        /// the prop. While the prop is piloted, it keeps the hidden player, the pivots and the
        /// cameras in step with the prop. Last, it advances or retires every projectile.
        /// </summary>
        private void MainFunction()
        { //Tudo dentro do update
            //UFO chama até o player
            if (GoToPlayer && Created)
            {
                // Recall sequence: effect, pause, hide, move 40 above the player, effect, pause,
                // show. Each loop of 20 waits of 5 ms runs inside the tick handler, so no other
                // tick runs until the sequence ends.
                ufo.FreezePosition = true;
                Vector3 Coords = Game.Player.Character.GetOffsetInWorldCoords(new Vector3(0, 0, 40));
                int delay = 20;
                if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
                {
                    Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
                }
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", ufo, 0, 0, 0, 0, 0, 0, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", ufo, 0, 0, 0, 0, 0, 0, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", ufo, 0, 0, 0, 0, 0, 0, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
                while (delay > 0)
                {
                    delay--;
                    Script.Wait(5);
                }
                // Alpha 0 hides the prop during the jump; the second effect burst is followed by
                // alpha 255 to show it again.
                Function.Call(Hash.SET_ENTITY_ALPHA, ufo, 0, false);
                ufo.Position = Coords;
                int delay2 = 20;
                if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
                {
                    Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
                }
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", ufo, 0, 0, 0, 0, 0, 0, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", ufo, 0, 0, 0, 0, 0, 0, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_disintegrate", ufo, 0, 0, 0, 0, 0, 0, 30.0f, false, false, false);
                Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
                while (delay2 > 0)
                {
                    delay2--;
                    Script.Wait(5);
                }
                Function.Call(Hash.SET_ENTITY_ALPHA, ufo, 255, false);
                GoToPlayer = false;
            }
            //Mensagem do UFO
            if (Created && !Inside && (Game.Player.Character.Position.DistanceTo(ufo.Position) <= 60))
            {
                // The keyboard prompt names E, which is fixed in UFO_KeyDown, while the gamepad
                // prompt shows the configurable EnExBtn.
                if (IsKeyboard)
                {
                    UI.ShowSubtitle("Press E to enter in UFO");
                }
                else
                {
                    UI.ShowSubtitle("Press " + EnExBtn.ToString() + " to enter in UFO");
                }
            }
            //Ufo girando
            if (Created)
            {
                // Outside the prop it turns 2 degrees per tick, or 0.1 while a rebind menu is
                // open. Inside it turns RotSpeed degrees per tick, which is 5 by default.
                if (!Inside)
                {
                    if (KeybEditMenu || ContEditMenu)
                    {
                        ufo.Rotation = new Vector3(0, -2, ufo.Rotation.Z + 0.1f);
                    }
                    else
                    {
                        ufo.Rotation = new Vector3(0, -2, ufo.Rotation.Z + 2);
                    }
                }
                else if (Inside)
                {
                    // Script-camera rendering is switched on and player control switched off on
                    // every piloted tick, so these stay in force for as long as Inside is set.
                    Function.Call(Hash.RENDER_SCRIPT_CAMS, true);
                    if (Game.Player.IsPlaying)
                    {
                        Game.Player.CanControlCharacter = false;
                    }
                    if (KeybEditMenu || ContEditMenu)
                    {
                        ufo.Rotation = new Vector3(0, -2, ufo.Rotation.Z + 0.1f);
                    }
                    else
                    {
                        ufo.Rotation = new Vector3(0, -2, ufo.Rotation.Z + RotSpeed);
                    }
                    // The hidden player is parked under the prop. Above 411 from the ground, the
                    // player goes to UfoBase instead, which still holds the prop's position from
                    // the previous tick because UfoBase is moved only a few steps later.
                    if (ufo.HeightAboveGround > 411)
                    {
                        Game.Player.Character.Position = UfoBase.Position;
                    }
                    else
                    {
                        Game.Player.Character.Position = new Vector3(ufo.Position.X, ufo.Position.Y, (World.GetGroundHeight(ufo.Position) + 10));
                    }
                    // UFOMain turns CamBase from look input. The assignments below copy that
                    // rotation to the player, the under camera and the aim camera, and copy its
                    // heading to UfoBase, so the forward and right vectors used for movement
                    // follow the camera's yaw.
                    UFOMain();

                    Game.Player.Character.Rotation = CamBase.Rotation;
                    CamBase.Position = ufo.Position;
                    UfoBase.Position = ufo.Position;
                    Ufocam2.Rotation = CamBase.Rotation;
                    AimCam.Rotation = new Vector3(CamBase.Rotation.X, CamBase.Rotation.Y, CamBase.Rotation.Z);
                    UfoBase.Heading = CamBase.Heading;

                    // The reticle is a filled square AimSize pixels wide centred on screen; with
                    // 10 it spans from 5 pixels left of centre to 5 right.
                    if (Ufocam2.IsActive || AimCam.IsActive)
                    {
                        UIRectangle mark = new UIRectangle(new Point((UI.WIDTH / 2 - (AimSize / 2)), (UI.HEIGHT / 2 - (AimSize / 2))), new Size(AimSize, AimSize), Color.IndianRed);
                        mark.Draw();
                    }

                    // Cuts velocity by 10% per tick, so 20 becomes 18 and then 16.2, and the prop
                    // coasts to a stop when no force is applied. Gravity is switched off every
                    // tick so the prop holds its altitude.
                    ufo.Velocity = Vector3.Lerp(ufo.Velocity, new Vector3(0, 0, 0), 0.1f);

                    Function.Call(Hash.SET_ENTITY_HAS_GRAVITY, ufo, false);
                }

            }

            // Lasers, Dirs and FireFXL are walked together by the same index.
            if (Lasers.Count != 0 && Created)
            {
                for (int Shoot = 0; Shoot < Lasers.Count; Shoot++)
                {
                    var LaserShoot = Lasers[Shoot];

                    // Each tick adds 500 times the launch direction to the velocity, so a shot
                    // keeps speeding up until it ends.
                    LaserShoot.Velocity = LaserShoot.Velocity + Dirs[Shoot] * 500;

                    // A shot ends on any collision or once it is more than 400 from the prop.
                    // Ending it explodes at its position, stops its effect, deletes the prop and
                    // removes index Shoot from all three lists. Shoot-- then makes the loop check
                    // the same index again, which now holds the next shot.
                    if (Function.Call<bool>(Hash.HAS_ENTITY_COLLIDED_WITH_ANYTHING, Lasers[Shoot]))
                    {
                        Vector3 Coords = Lasers[Shoot].Position;
                        Function.Call(Hash.ADD_OWNED_EXPLOSION, Game.Player.Character, Coords.X, Coords.Y, Coords.Z, 31, 80.0f, true, false, 1);
                        Function.Call(Hash.SET_PARTICLE_FX_LOOPED_SCALE, FireFXL[Shoot], 10.0f);
                        Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, FireFXL[Shoot], false);
                        Lasers[Shoot].Delete();
                        FireFXL.RemoveAt(Shoot);
                        Dirs.RemoveAt(Shoot);
                        Lasers.RemoveAt(Shoot);
                        Shoot--;
                    }
                    else if ((Lasers[Shoot] != null) && (Lasers[Shoot].Position.DistanceTo(ufo.Position) > 400.0f))
                    {
                        Vector3 Coords = Lasers[Shoot].Position;
                        World.AddOwnedExplosion(Game.Player.Character, Coords, (ExplosionType)31, 30.0f, 0.0f);
                        Lasers[Shoot].Delete();
                        Function.Call(Hash.SET_PARTICLE_FX_LOOPED_SCALE, FireFXL[Shoot], 10.0f);
                        Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, FireFXL[Shoot], false);
                        FireFXL.RemoveAt(Shoot);
                        Lasers.RemoveAt(Shoot);
                        Dirs.RemoveAt(Shoot);
                        Shoot--;
                    }
                }
            }
        }

        /// <summary>
        /// Turns CamBase from look input for the active camera, with a pitch range for each camera:
        /// -80 to 3 degrees under the prop and -70 to 70 for the chase camera. A pitch outside the
        /// range is snapped back instead of moved, so input is ignored for that one tick.
        /// </summary>
        private void UFOMain()
        { //Movimento da camera com mouse
            // Reads two analog control values from group 2 as vertical and horizontal look.
            // CamSensibility still holds the value set on the previous tick.
            float lookUpDown = Function.Call<float>(Hash.GET_CONTROL_NORMAL, 2, 2);
            float lookLeftRight = Function.Call<float>(Hash.GET_CONTROL_NORMAL, 2, 1);
            if (Ufocam2.IsActive)
            {
                if ((CamBase.Rotation.X <= 3.0f) && (CamBase.Rotation.X >= -80.0f))
                {
                    // The target is the current rotation minus the input times CamSensibility. The
                    // Lerp at 0.5 then applies half of that step. Example: lookUpDown = 0.2 with a
                    // sensitivity of 40 gives a target 8 degrees lower, and 4 degrees are applied
                    // this tick.
                    Vector3 target = new Vector3(CamBase.Rotation.X - (lookUpDown * CamSensibility), CamBase.Rotation.Y, CamBase.Rotation.Z - (lookLeftRight * CamSensibility));
                    CamBase.Rotation = Vector3.Lerp(CamBase.Rotation, target, 0.5f);
                }
                else if (CamBase.Rotation.X > 3.0f)
                {
                    CamBase.Rotation = new Vector3(2.9f, CamBase.Rotation.Y, CamBase.Rotation.Z);
                }
                else if (CamBase.Rotation.X < -80.0f)
                {
                    CamBase.Rotation = new Vector3(-79.9f, CamBase.Rotation.Y, CamBase.Rotation.Z);
                }
            }
            else if (Ufocam.IsActive)
            {
                // Chase camera: pitch is kept within ±70 degrees. The boundary values themselves
                // belong to the move branch, so a clamped pitch still turns.
                if ((CamBase.Rotation.X <= 70.0f) && (CamBase.Rotation.X >= -70.0f))
                {
                    Vector3 target = new Vector3(CamBase.Rotation.X - (lookUpDown * CamSensibility), CamBase.Rotation.Y, CamBase.Rotation.Z - (lookLeftRight * CamSensibility));
                    CamBase.Rotation = Vector3.Lerp(CamBase.Rotation, target, 0.5f);
                }
                else if (CamBase.Rotation.X > 70.0f)
                {
                    CamBase.Rotation = new Vector3(70.0f, CamBase.Rotation.Y, CamBase.Rotation.Z);
                }
                else if (CamBase.Rotation.X < -70.0f)
                {
                    CamBase.Rotation = new Vector3(-70.0f, CamBase.Rotation.Y, CamBase.Rotation.Z);
                }
            }
        }

        /// <summary>
        /// Runs the two effects that last across ticks: abduction, while its flag is set and the
        /// prop is at most 250 above ground, and the falling cannon strike, while CannonShoot is
        /// set.
        /// </summary>
        private void Specials()
        { //Poderes especiais
            //Abducao
            if (abduction && ufo.HeightAboveGround <= 250)
            {
                // Fast mode is dropped whenever abduction runs, and the speed bindings refuse fast
                // mode while the abduction flag is set.
                if (SpeedMode == 1)
                {
                    SpeedMode = 0;
                    SpeedUFO = 10;
                }
                UIText tips = new UIText("Abduction Mode", new Point((UI.WIDTH / 2), (UI.HEIGHT / 2) + 100), 0.5f, Color.Red, GTA.Font.ChaletLondon, true);
                tips.Draw();
                // The hidden player is kept under the prop, at the water surface when in water and
                // otherwise 10 above ground. The player's position is also the centre of the
                // 30-unit pull below.
                if (Game.Player.Character.IsInWater)
                {
                    Vector3 CoordsForWater = new Vector3(ufo.Position.X, ufo.Position.Y, (World.GetGroundHeight(ufo.Position) + 10));
                    OutputArgument ArgWaterZ = new OutputArgument();
                    // The native's return value is discarded; the height is read from the output
                    // argument.
                    Function.Call<float>(Hash.GET_WATER_HEIGHT_NO_WAVES, CoordsForWater.X, CoordsForWater.Y, CoordsForWater.Z, ArgWaterZ);
                    float Waterz = ArgWaterZ.GetResult<float>();
                    Game.Player.Character.Position = new Vector3(ufo.Position.X, ufo.Position.Y, Waterz);
                }
                else
                {
                    Game.Player.Character.Position = new Vector3(ufo.Position.X, ufo.Position.Y, (World.GetGroundHeight(ufo.Position) + 10));
                }

                // BaseDown is 5 below the prop in the prop's own frame. The spot light points from
                // there toward the ground under the prop, and its range is the current height
                // above ground.
                Vector3 BaseDown = ufo.GetOffsetInWorldCoords(new Vector3(0, 0, -5));
                Vector3 TerrainCoords = new Vector3(ufo.Position.X, ufo.Position.Y, World.GetGroundHeight(ufo.Position));
                Vector3 Dir = TerrainCoords - BaseDown;
                Dir.Normalize();

                Function.Call(Hash.DRAW_LIGHT_WITH_RANGE, BaseDown.X, BaseDown.Y, BaseDown.Z - 5, 255, 0, 0, 30.0f, 70.0f);

                Function.Call(Hash.DRAW_SPOT_LIGHT, BaseDown.X, BaseDown.Y, BaseDown.Z, Dir.X, Dir.Y, Dir.Z, 255, 0, 0, ufo.HeightAboveGround, 500.0f, 0, 50.0f, 2.0f);

                // Both searches use 30 units around the player. Each ped found is ragdolled, and
                // each ped and vehicle is pushed straight up with a force equal to the prop's
                // distance to the ground point, so at 120 units up the push is 120.
                Ped[] nearbyPeds = World.GetNearbyPeds(Game.Player.Character, 30.0f);

                Vehicle[] nearbyVehicles = World.GetNearbyVehicles(Game.Player.Character, 30.0f);

                foreach (Ped ped in nearbyPeds)
                {
                    if (ped.Position.DistanceTo(Game.Player.Character.Position) <= 30.0f)
                    {
                        Function.Call(Hash.SET_PED_TO_RAGDOLL, ped, 1000, 1000, 0, false, false, false);
                        ped.ApplyForce(Vector3.WorldUp * (ufo.Position.DistanceTo(TerrainCoords)));
                    }
                }
                foreach (Vehicle vehicle in nearbyVehicles)
                {
                    if (vehicle.Position.DistanceTo(Game.Player.Character.Position) <= 30.0f)
                    {
                        vehicle.ApplyForce(Vector3.WorldUp * (ufo.Position.DistanceTo(TerrainCoords)));
                    }
                }
                nearbyPeds = null;
                nearbyVehicles = null;
            }
            //Cannon
            if (CannonShoot)
            {
                // Each tick the cannon prop moves 30% of the remaining way to a point 1 below
                // ground under the prop, and that point is recomputed from the prop's current
                // position. From 100 away the gap goes 70, 49, 34.3 and so on, and it falls within
                // the 3-unit trigger on the 10th tick.
                Vector3 CannonDestination = new Vector3(ufo.Position.X, ufo.Position.Y, World.GetGroundHeight(ufo.Position) - 1);

                Cannon.Position = Vector3.Lerp(Cannon.Position, CannonDestination, 0.3f);

                if (Cannon.Position.DistanceTo(CannonDestination) <= 3.0f)
                {
                    // On arrival the player is put at ground level, the impact effect plays, and
                    // the beam effect and the cannon prop are removed. Then up to 100 peds and 100
                    // vehicles within 100 of the player are pushed, and the peds are ragdolled and
                    // killed and the vehicles exploded. Clearing CannonShoot last allows the next
                    // shot.
                    Game.Player.Character.Position = new Vector3(ufo.Position.X, ufo.Position.Y, World.GetGroundHeight(ufo.Position));
                    if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_agencyheistb"))
                    {
                        Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_agencyheistb");
                    }
                    Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_agencyheistb");
                    Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_AT_COORD, "scr_agency3b_heli_expl", CannonDestination.X, CannonDestination.Y, CannonDestination.Z, 0, 0, 0, 6.0f, false, false, false);
                    Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, beamfx, false);
                    Cannon.Delete();
                    Function.Call(Hash.ADD_OWNED_EXPLOSION, Game.Player.Character, CannonDestination.X, CannonDestination.Y, CannonDestination.Z, 31, 100.0f, true, true, 0);
                    Ped[] nearbyPeds = World.GetNearbyPeds(Game.Player.Character, 100.0f, 100);
                    Vehicle[] nearbyVehicles = World.GetNearbyVehicles(Game.Player.Character, 100.0f, 100);
                    foreach (Ped ped in nearbyPeds)
                    {
                        Function.Call(Hash.SET_PED_TO_RAGDOLL, ped, 1000, 1000, 0, false, false, false);
                        ped.ApplyForce((Vector3.WorldUp * 20.0f) + Vector3.Reflect(CannonDestination, ped.Position));
                        ped.Kill();
                    }
                    foreach (Vehicle vehicle in nearbyVehicles)
                    {
                        vehicle.ApplyForce((Vector3.WorldUp * 20.0f) + Vector3.Reflect(CannonDestination, vehicle.Position));
                        vehicle.Explode();
                    }
                    CannonShoot = false;
                }
            }
        }

        /// <summary>
        /// Handles each key press in a fixed order: rebind capture, delete, menu toggle, sound,
        /// menu navigation, boarding or leaving, then flight bindings. Backspace cancels a pending
        /// rebind; any other key goes to EditKeyMode, which may refuse it.
        /// </summary>
        private void UFO_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ativa edição de teclas
            if (e.KeyCode == Keys.Back && EditKey)
            {
                EditKey = false;
            }
            else if (EditKey)
            {
                EditKeyMode(e, KeyToEdit);
            }
            //Deleta UFO
            if (e.KeyCode == Keys.J && !Inside && Created)
            {
                // Deleting works only from outside the prop. Clearing Created makes the next tick
                // spawn a new prop above the player.
                ufo.Delete();
                Created = false;
                Inside = false;
            }
            //Ativa o menu principal
            if (e.KeyCode == Keys.F11)
            {
                // F11 flips only the main-menu flag and leaves the rebind-menu flags as they are.
                MenuShow = !MenuShow;
            }

            if (e.KeyCode == Keys.T)
            {
                // Plays a wav file from the scripts folder under the application's startup path.
                Game.PlaySound((Application.StartupPath + @"\scripts\Tiro.wav"), "");
            }

            //Se for navegar no menu pelo teclado
            if (MenuShow)
            {
                // Only one menu gets navigation keys, chosen in this order.
                MenuControls(e);
            }
            else if (KeybEditMenu)
            {
                MenuEditKeyb(e);
            }
            else if (ContEditMenu)
            {
                MenuEditCont(e);
            }
            //Entrar no UFO
            if (e.KeyCode == Keys.E && Created && !Inside && (Game.Player.Character.Position.DistanceTo(ufo.Position) <= 60))
            {
                // E boards within 60 units and leaves from anywhere while inside. It is fixed and
                // is not one of the rebindable keys.
                EnterUFO();
            }
            //Sair do UFO
            else if (e.KeyCode == Keys.E && Created && Inside)
            {
                ExitUFO();
            }
            //Se for controlar o UFO pelo teclado
            if (!ContEditMenu && !KeybEditMenu)
            {
                // Flight bindings are skipped while a rebind menu is open, so a key captured as a
                // binding does not also trigger an action.
                UFOKeyboard(e);
            }
        }

        /// <summary>
        /// Captures a new keyboard binding for the name in key. Keys used for menu navigation,
        /// flight, boarding and cancelling are refused, which leaves EditKey set and the prompt
        /// showing. An accepted key is saved as e.KeyValue, the integer form the constructor casts
        /// back, and ends the capture.
        /// </summary>
        private void EditKeyMode(System.Windows.Forms.KeyEventArgs e, string key)
        {
            if (e.KeyCode != Keys.NumPad5 && e.KeyCode != Keys.NumPad4 && e.KeyCode != Keys.NumPad2 && e.KeyCode != Keys.NumPad8 && e.KeyCode != Keys.NumPad6 &&
                e.KeyCode != Keys.F11 && e.KeyCode != Keys.Return && e.KeyCode != Keys.W && e.KeyCode != Keys.S && e.KeyCode != Keys.A && e.KeyCode != Keys.D &&
                e.KeyCode != Keys.ShiftKey && e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.E && e.KeyCode != Keys.Escape && e.KeyCode != Keys.V && e.KeyCode != Keys.Q && e.KeyCode != Keys.Back && e.KeyCode != Keys.NumPad0)
            {
                IniFile Settings = new IniFile(Inipath);
                switch (key)
                {
                    case "Abduction":
                        Settings.IniWriteValue("Keyboard", "Abduction", e.KeyValue.ToString());
                        AbductionKey = e.KeyCode;
                        break;
                    case "UFOSpeed":
                        Settings.IniWriteValue("Keyboard", "UFOSpeed", e.KeyValue.ToString());
                        UFOSpeedKey = e.KeyCode;
                        break;
                    case "Cannon":
                        Settings.IniWriteValue("Keyboard", "Cannon", e.KeyValue.ToString());
                        CannonKey = e.KeyCode;
                        break;
                    case "CallUFO":
                        Settings.IniWriteValue("Keyboard", "CallUFO", e.KeyValue.ToString());
                        CallUFOKey = e.KeyCode;
                        break;
                }
                EditKey = false;
                KeyToEdit = null;
            }
        }

        /// <summary>
        /// Captures a new gamepad binding. The capture is refused when any of the listed controls
        /// (pause, movement, triggers, camera switch, pad left) was just pressed, and then EditKey
        /// stays set. The name EnExUFO is saved under the INI entry EnterExit.
        /// </summary>
        private void EditButtonMode(Buttons btnPressed, string key)
        {
            if (!Game.IsControlJustPressed(2, Control.FrontendPause) && !Game.IsControlJustPressed(2, Control.MoveUpOnly) && !Game.IsControlJustPressed(2, Control.MoveDownOnly) &&
                    !Game.IsControlJustPressed(2, Control.MoveLeftOnly) && !Game.IsControlJustPressed(2, Control.MoveRightOnly) && !Game.IsControlJustPressed(2, Control.ScriptLT) &&
                    !Game.IsControlJustPressed(2, Control.ScriptRT) && !Game.IsControlJustPressed(2, Control.NextCamera) && !Game.IsControlJustPressed(2, Control.ScriptPadLeft))
            {
                IniFile Settings = new IniFile(Inipath);
                switch (key)
                {
                    case "Abduction":
                        Settings.IniWriteValue("Gamepad", "Abduction", ((int)btnPressed).ToString());
                        AbductionBtn = btnPressed;
                        break;
                    case "UFOSpeed":
                        Settings.IniWriteValue("Gamepad", "UFOSpeed", ((int)btnPressed).ToString());
                        UFOSpeedBtn = btnPressed;
                        break;
                    case "Cannon":
                        Settings.IniWriteValue("Gamepad", "Cannon", ((int)btnPressed).ToString());
                        CannonBtn = btnPressed;
                        break;
                    case "CallUFO":
                        Settings.IniWriteValue("Gamepad", "CallUFO", ((int)btnPressed).ToString());
                        CallUFOBtn = btnPressed;
                        break;
                    case "Shoot":
                        Settings.IniWriteValue("Gamepad", "Shoot", ((int)btnPressed).ToString());
                        ShootBtn = btnPressed;
                        break;
                    case "Aim":
                        Settings.IniWriteValue("Gamepad", "Aim", ((int)btnPressed).ToString());
                        AimBtn = btnPressed;
                        break;
                    case "EnExUFO":
                        Settings.IniWriteValue("Gamepad", "EnterExit", ((int)btnPressed).ToString());
                        EnExBtn = btnPressed;
                        break;
                }
                EditKey = false;
                KeyToEdit = null;
            }
        }

        /// <summary>
        /// Boards the prop. It plays the teleport sound and effect, pauses for 20 waits of 5 ms,
        /// unfreezes the prop so forces can move it, and builds the pilot rig. CamBase and UfoBase
        /// are invisible, frozen props without collision that act as rotation pivots. Ufocam hangs
        /// 50 behind and 10 above CamBase and points at the prop, Ufocam2 sits 10 below UfoBase,
        /// and AimCam 40 ahead of it. The player is hidden, frozen and loses collision. Inside is
        /// set only after all of these exist, because MainFunction uses them once it is true.
        /// </summary>
        private void EnterUFO()
        {
            int delay = 20;
            Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, -1, "SPAWN", Game.Player.Character, "BARRY_01_SOUNDSET", false, 0, false);
            if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
            {
                Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
            }
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0, 0, 0, 0, 0, 0, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0, 0, 0, 0, 0, 0, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0, 0, 0, 0, 0, 0, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
            while (delay > 0)
            {
                delay--;
                Script.Wait(5);
            }
            ufo.FreezePosition = false;
            Ufocam = World.CreateCamera(ufo.GetOffsetInWorldCoords(new Vector3(0, -50, 10)), new Vector3(0, 0, 0), 80);
            Ufocam2 = World.CreateCamera(ufo.GetOffsetInWorldCoords(new Vector3(0, 0, -10)), new Vector3(0, 0, 0), 80);
            CamBase = World.CreateProp("prop_cs_cardbox_01", ufo.Position, new Vector3(0, 0, 0), false, false);
            UfoBase = World.CreateProp("prop_cs_cardbox_01", ufo.Position, new Vector3(0, 0, 0), false, false);
            AimCam = World.CreateCamera(ufo.GetOffsetInWorldCoords(new Vector3(0, 40, -1)), UfoBase.Rotation, 80);
            CamBase.IsVisible = false;
            CamBase.FreezePosition = true;
            Function.Call(Hash.SET_ENTITY_COLLISION, CamBase, false, false);
            UfoBase.IsVisible = false;
            UfoBase.FreezePosition = true;
            Function.Call(Hash.SET_ENTITY_COLLISION, UfoBase, false, false);
            Ufocam.AttachTo(CamBase, new Vector3(0, -50, 10));
            AimCam.AttachTo(UfoBase, new Vector3(0, 40, 0));
            AimCam.IsActive = false;
            Ufocam.PointAt(ufo);
            Ufocam2.IsActive = false;
            Ufocam2.AttachTo(UfoBase, new Vector3(0, 0, -10));
            Function.Call(Hash.RENDER_SCRIPT_CAMS, true);
            Inside = true;
            Game.Player.CanControlCharacter = false;
            Game.Player.Character.IsVisible = false;
            Game.Player.Character.FreezePosition = true;
            Function.Call(Hash.SET_ENTITY_COLLISION, Game.Player.Character, false, false);
            // Called with true here and with false in ExitUFO.
            Function.Call((Hash)0x1098355A16064BB3, true);
        }

        /// <summary>
        /// Leaves the prop. It destroys the three cameras and the two pivots, clears Inside,
        /// abduction and CamSelected, freezes the prop again and turns off script-camera rendering.
        /// The player is shown again 2 above the ground under the prop, with collision and control
        /// restored. SpeedMode and SpeedUFO keep their values for the next boarding.
        /// </summary>
        private void ExitUFO()
        {
            Ufocam.Destroy();
            Ufocam2.Destroy();
            AimCam.Destroy();
            CamBase.Delete();
            UfoBase.Delete();
            Inside = false;
            abduction = false;
            CamSelected = 0;
            ufo.FreezePosition = true;
            Function.Call(Hash.RENDER_SCRIPT_CAMS, false);
            Game.Player.CanControlCharacter = true;
            Vector3 Pos = new Vector3(ufo.Position.X, ufo.Position.Y, World.GetGroundHeight(ufo.Position) + 2);
            Game.Player.Character.IsVisible = true;
            Game.Player.Character.Position = Pos;
            Game.Player.Character.FreezePosition = false;
            Function.Call(Hash.SET_ENTITY_COLLISION, Game.Player.Character, true, false);
            Game.Player.Character.CanRagdoll = true;
            Function.Call((Hash)0x1098355A16064BB3, false);
            // The 100 ms pause comes before the despawn sound and effect, which play at the
            // player's new position.
            Script.Wait(100);
            Function.Call(Hash.PLAY_SOUND_FROM_ENTITY, -1, "DESPAWN", Game.Player.Character, "BARRY_01_SOUNDSET", false, 0, false);
            if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
            {
                Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
            }
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0, 0, 0, 0, 0, 0, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0, 0, 0, 0, 0, 0, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            Function.Call(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "scr_alien_teleport", Game.Player.Character, 0, 0, 0, 0, 0, 0, 1.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_NON_LOOPED_ALPHA, 1.0f);
        }

        /// <summary>
        /// Runs on every tick. Movement inputs in group 2 push the prop with force SpeedUFO along
        /// UfoBase's forward and right vectors, which follow the camera yaw. The next-camera
        /// control steps CamSelected 0 → 1 → 2 → 0: it moves the chase camera back to 80, switches
        /// to the under camera, then returns to the chase camera at 50.
        /// </summary>
        private void UFOControls()
        {
            if (Game.IsControlPressed(2, Control.MoveUpOnly) && Inside)
            {
                ufo.ApplyForce(UfoBase.ForwardVector * SpeedUFO);
            }
            if (Game.IsControlPressed(2, Control.MoveDownOnly) && Inside)
            {
                ufo.ApplyForce(UfoBase.ForwardVector * -SpeedUFO);
            }
            if (Game.IsControlPressed(2, Control.MoveLeftOnly) && Inside) //INPUT_MOVE_LEFT_ONLY
            {
                ufo.ApplyForce(UfoBase.RightVector * -SpeedUFO);
            }
            if (Game.IsControlPressed(2, Control.MoveRightOnly) && Inside) //INPUT_MOVE_RIGHT_ONLY
            {
                ufo.ApplyForce(UfoBase.RightVector * SpeedUFO);
            }
            // Only one of these three branches can run per press, because each checks a different
            // CamSelected value.
            if (Game.IsControlJustPressed(2, Control.NextCamera) && CamSelected == 0 && Inside)
            {    //INPUT_NEXT_CAMERA
                Ufocam.Detach();
                Ufocam.AttachTo(CamBase, new Vector3(0, -80, 10));
                CamSelected = 1;
            }
            else if (Game.IsControlJustPressed(2, Control.NextCamera) && CamSelected == 1 && Inside)
            {
                Ufocam.IsActive = false;
                AimCam.IsActive = false;
                Ufocam2.IsActive = true;
                CamSelected = 2;
            }
            else if (Game.IsControlJustPressed(2, Control.NextCamera) && CamSelected == 2 && Inside)
            {
                Ufocam.Detach();
                Ufocam.AttachTo(CamBase, new Vector3(0, -50, 10));
                Ufocam2.IsActive = false;
                AimCam.IsActive = true;
                // Returning to state 0 turns AimCam on together with Ufocam. The aim handling
                // below, or in UFOController, turns it off again on a tick when the aim input is
                // not held.
                Ufocam.IsActive = true;
                CamSelected = 0;
            }
            //Se for teclado e mouse
            if (IsKeyboard && Inside && !ContEditMenu && !KeybEditMenu)
            {
                // Shift raises and Control lowers the prop along its own up vector.
                if (Game.IsKeyPressed(Keys.ShiftKey) && Inside)
                {
                    ufo.ApplyForce(ufo.UpVector * SpeedUFO);
                }
                if (Game.IsKeyPressed(Keys.ControlKey) && Inside)
                {
                    ufo.ApplyForce(ufo.UpVector * -SpeedUFO);
                }
                // Keyboard aim uses the aim control of group 0 and engages only from the chase
                // camera; releasing it returns to the chase camera.
                if ((Game.IsControlPressed(0, Control.Aim)) && Ufocam.IsActive && Inside)   //INPUT_AIM
                {
                    AimCam.IsActive = true;
                }
                else if ((!Game.IsControlPressed(0, Control.Aim)) && AimCam.IsActive && Inside)
                {
                    AimCam.IsActive = false;
                    Ufocam.IsActive = true;
                }
                // LaserCoords is the launch point: 41 ahead of and 3 below UfoBase with the chase
                // camera, 12 below UfoBase with the under camera, and otherwise the world origin.
                Vector3 LaserCoords = new Vector3(0, 0, 0);
                if (Ufocam.IsActive && Inside && Created)
                {
                    LaserCoords = UfoBase.GetOffsetInWorldCoords(new Vector3(0, 41, -3));
                }
                else if (Ufocam2.IsActive && Inside && Created)
                {
                    LaserCoords = UfoBase.GetOffsetInWorldCoords(new Vector3(0, 0, -12));
                }
                // The attack control is checked as held, so one shot is created on each tick it
                // stays down. Each shot appends to Lasers, Dirs and FireFXL, keeping the three
                // lists the same length; MainFunction then moves and retires the shots.
                if (Game.IsControlPressed(0, Control.Attack) && Inside)   //INPUT_ATTACK
                {
                    Lasers.Add(World.CreateProp("w_lr_homing_rocket", LaserCoords, CamBase.Rotation, false, false));
                    Lasers[Lasers.Count - 1].IsVisible = false;
                    Dirs.Add(RotToDir(CamBase.Rotation));
                    if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
                    {
                        Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
                    }
                    Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                    FireFXL.Add(Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "scr_alien_impact", Lasers[Lasers.Count - 1], 0, 0, 0, 0, 0, 0, 2.0f, false, false, false));
                    Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, FireFXL[FireFXL.Count - 1], 255.0f);
                }
            }
        }

        /// <summary>
        /// Gamepad version of UFOKeyboard, plus gamepad aim and fire. It runs from the tick only
        /// when the last input came from a gamepad and no rebind menu is open. Bindings come from
        /// the Buttons fields through ButtonPressed and ButtonJustPressed.
        /// </summary>
        private void UFOController()
        { //Controlar o UFO por gamepad
            // Unlike the keyboard binding, the gamepad call has no minimum distance.
            if (ButtonJustPressed(CallUFOBtn) && Created && !Inside)
            {
                GoToPlayer = true;
                UI.ShowSubtitle("UFO Called", 400);
            }
            if (ButtonJustPressed(EnExBtn) && Created && !Inside && (Game.Player.Character.Position.DistanceTo(ufo.Position) <= 60))
            {
                EnterUFO();
            }
            //Sair do UFO
            else if (ButtonJustPressed(EnExBtn) && Created && Inside)
            {
                ExitUFO();
            }
            if (Game.IsControlPressed(2, Control.ScriptRT) && Inside)
            {
                ufo.ApplyForce(ufo.UpVector * SpeedUFO);
            }
            if (Game.IsControlPressed(2, Control.ScriptLT) && Inside)
            {
                ufo.ApplyForce(ufo.UpVector * -SpeedUFO);
            }
            // Aim engages only from the chase camera and drops back to the chase camera once the
            // aim button is released.
            if (ButtonPressed(AimBtn) && Inside && Ufocam.IsActive && Created)
            {
                AimCam.IsActive = true;
            }
            else if (!ButtonPressed(AimBtn) && Inside && AimCam.IsActive && Created)
            {
                AimCam.IsActive = false;
                Ufocam.IsActive = true;
            }
            // Shots are made as in the keyboard path, but any camera other than the chase camera
            // launches from 12 below UfoBase, and the effect scale is 4 instead of 2.
            if (ButtonPressed(ShootBtn) && Inside)
            {
                Vector3 LaserCoords;
                if (Ufocam.IsActive && Inside && Created)
                {
                    LaserCoords = UfoBase.GetOffsetInWorldCoords(new Vector3(0, 41, -3));
                }
                else
                {
                    LaserCoords = UfoBase.GetOffsetInWorldCoords(new Vector3(0, 0, -12));
                }
                Lasers.Add(World.CreateProp("w_lr_homing_rocket", LaserCoords, CamBase.Rotation, true, false));
                Lasers[Lasers.Count - 1].IsVisible = false;
                Dirs.Add(RotToDir(CamBase.Rotation));
                if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
                {
                    Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
                }
                Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
                FireFXL.Add(Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "scr_alien_impact", Lasers[Lasers.Count - 1], 0, 0, 0, 0, 0, 0, 4.0f, false, false, false));
                Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, FireFXL[FireFXL.Count - 1], 255.0f);
            }
            // Speed toggle: fast (200) is refused while abduction is on, and normal (10) is always
            // allowed.
            if (ButtonJustPressed(UFOSpeedBtn) && SpeedMode == 0 && Inside && !abduction)
            {
                SpeedMode = 1;
                SpeedUFO = 200;
                UI.ShowSubtitle("Speed: Fast", 500);
            }
            else if (ButtonJustPressed(UFOSpeedBtn) && SpeedMode == 1 && Inside)
            {
                SpeedMode = 0;
                SpeedUFO = 10;
                UI.ShowSubtitle("Speed: Normal", 500);
            }
            if (ButtonJustPressed(AbductionBtn) && Inside)
            {
                abduction = !abduction;
            }
            // DestructiveCannon pauses this script for 500 ms before it returns.
            if (ButtonJustPressed(CannonBtn) && Inside && !CannonShoot)
            {
                DestructiveCannon();
            }
        }

        /// <summary>
        /// Keyboard bindings, checked on each key event. The call binding works only when the prop
        /// is more than 60 away; closer than that, the E prompt applies.
        /// </summary>
        private void UFOKeyboard(System.Windows.Forms.KeyEventArgs e)
        { //Controlar o UFO por keyboard
            if ((e.KeyCode == CallUFOKey && Created && !Inside && (Game.Player.Character.Position.DistanceTo(ufo.Position) > 60)))
            {
                GoToPlayer = true;
                UI.ShowSubtitle("UFO Called", 400);
            }
            // Same speed rules as the gamepad toggle: fast is refused during abduction, and normal
            // is always allowed.
            if (e.KeyCode == UFOSpeedKey && SpeedMode == 0 && Inside && !abduction)
            {
                SpeedMode = 1;
                SpeedUFO = 200;
                UI.ShowSubtitle("Speed: Fast", 500);
            }
            else if (e.KeyCode == UFOSpeedKey && SpeedMode == 1 && Inside)
            {
                SpeedMode = 0;
                SpeedUFO = 10;
                UI.ShowSubtitle("Speed: Normal", 500);
            }
            // Abduction toggles at any height; Specials applies it only at 250 above ground or
            // below.
            if (e.KeyCode == AbductionKey && Inside)
            {
                abduction = !abduction;
            }
            if (e.KeyCode == CannonKey && Inside && !CannonShoot)
            {
                DestructiveCannon();
            }
        }

        /// <summary>
        /// Main-menu navigation on the numeric keypad. The selection's Y value is the row: 0 mouse
        /// sensitivity, 30 gamepad sensitivity, 60 rotation speed, 90 reticle size, 120 keyboard
        /// menu, 150 gamepad menu, 180 restore. Up and down move by 30 and wrap between 0 and 180.
        /// Left and right change the selected value and write it to the INI at once.
        /// </summary>
        private void MenuControls(System.Windows.Forms.KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.NumPad0) && MenuShow)
            {
                MenuShow = false;
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "CANCEL", "HUD_FREEMODE_SOUNDSET", 1);
            }
            if (e.KeyCode == Keys.NumPad2)
            {
                // From 150, NumPad2 moves to 180; from 180 it wraps to 0.
                if (seletion.Position.Y < 180)
                {
                    seletion.Position = new Point(seletion.Position.X, seletion.Position.Y + 30);
                }
                else if (seletion.Position.Y == 180)
                    seletion.Position = new Point(seletion.Position.X, 0);

                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            else if (e.KeyCode == Keys.NumPad8)
            {
                if (seletion.Position.Y > 0)
                {
                    seletion.Position = new Point(seletion.Position.X, seletion.Position.Y - 30);
                }
                else if (seletion.Position.Y == 0)
                {
                    seletion.Position = new Point(seletion.Position.X, 180);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            else if (e.KeyCode == Keys.NumPad4)
            {
                IniFile Settings = new IniFile(Inipath);
                switch (seletion.Position.Y)
                {
                    case 0:
                        // Lower bounds: a step happens only while the value is above the bound.
                        // For example, mousespeed 10 becomes 5 and then stays at 5.
                        if (mousespeed > 5)
                        {
                            mousespeed -= 5;
                            Settings.IniWriteValue("Settings", "MouseSpeed", mousespeed.ToString());
                        }
                        break;

                    case 30:
                        if (controlspeed > 2)
                        {
                            controlspeed -= 2;
                            Settings.IniWriteValue("Settings", "ControlSpeed", controlspeed.ToString());
                        }
                        break;

                    case 60:
                        if (RotSpeed > 0)
                        {
                            RotSpeed--;
                            Settings.IniWriteValue("Settings", "RotationSpeed", RotSpeed.ToString());
                        }
                        break;

                    case 90:
                        if (AimSize > 0)
                        {
                            AimSize -= 2;
                            Settings.IniWriteValue("Settings", "AimSize", AimSize.ToString());
                        }
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_LEFT_RIGHT", "HUD_FREEMODE_SOUNDSET", 1);
            }
            else if (e.KeyCode == Keys.NumPad6)
            {
                IniFile Settings = new IniFile(Inipath);
                switch (seletion.Position.Y)
                {
                    case 0:
                        // Upper bounds: a step happens only while the value is below 100, 20, 10
                        // or 20. For example, mousespeed 95 becomes 100 and then stays at 100.
                        if (mousespeed < 100)
                        {
                            mousespeed += 5;
                            Settings.IniWriteValue("Settings", "MouseSpeed", mousespeed.ToString());
                        }
                        break;

                    case 30:
                        if (controlspeed < 20)
                        {
                            controlspeed += 2;
                            Settings.IniWriteValue("Settings", "ControlSpeed", controlspeed.ToString());
                        }
                        break;

                    case 60:
                        if (RotSpeed < 10)
                        {
                            RotSpeed++;
                            Settings.IniWriteValue("Settings", "RotationSpeed", RotSpeed.ToString());
                        }
                        break;

                    case 90:
                        if (AimSize < 20)
                        {
                            AimSize += 2;
                            Settings.IniWriteValue("Settings", "AimSize", AimSize.ToString());
                        }
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_LEFT_RIGHT", "HUD_FREEMODE_SOUNDSET", 1);
            }
            // NumPad5 acts only on the last three rows. Opening a rebind menu resets the selection
            // to row 0, and restore resets the four numeric settings to the constructor's defaults
            // but leaves the bindings alone.
            if (e.KeyCode == Keys.NumPad5)
            {
                switch (seletion.Position.Y)
                {
                    case 120:
                        MenuShow = false;
                        KeybEditMenu = true;
                        seletion.Position = new Point(seletion.Position.X, 0);
                        break;

                    case 150:
                        MenuShow = false;
                        ContEditMenu = true;
                        seletion.Position = new Point(seletion.Position.X, 0);
                        break;

                    case 180:
                        IniFile Settings = new IniFile(Inipath);
                        mousespeed = 40;
                        controlspeed = 6;
                        RotSpeed = 5;
                        AimSize = 10;
                        Settings.IniWriteValue("Settings", "MouseSpeed", "40");
                        Settings.IniWriteValue("Settings", "ControlSpeed", "6");
                        Settings.IniWriteValue("Settings", "RotationSpeed", "5");
                        Settings.IniWriteValue("Settings", "AimSize", "10");
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "SELECT", "HUD_FREEMODE_SOUNDSET", 1);
            }
        }

        /// <summary>
        /// Keyboard rebind menu. NumPad0 returns to the main menu unless a capture is pending. Rows
        /// 0 to 90 start a capture for Abduction, UFOSpeed, Cannon and CallUFO, and row 120
        /// restores the four default keys. Navigation still works during a capture because
        /// EditKeyMode refuses these numpad keys, so NumPad5 on another row points the pending
        /// capture at that row.
        /// </summary>
        private void MenuEditKeyb(System.Windows.Forms.KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.NumPad0) && KeybEditMenu && !EditKey)
            {
                KeybEditMenu = false;
                MenuShow = true;
                seletion.Position = new Point(seletion.Position.X, 0);
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "CANCEL", "HUD_FREEMODE_SOUNDSET", 1);
            }
            // Moves by 30 and wraps between 0 and 120.
            if (e.KeyCode == Keys.NumPad2)
            {
                if (seletion.Position.Y < 120)
                {
                    seletion.Position = new Point(seletion.Position.X, seletion.Position.Y + 30);
                }
                else if (seletion.Position.Y == 120)
                {
                    seletion.Position = new Point(seletion.Position.X, 0);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            else if (e.KeyCode == Keys.NumPad8)
            {
                if (seletion.Position.Y > 0)
                {
                    seletion.Position = new Point(seletion.Position.X, seletion.Position.Y - 30);
                }
                else if (seletion.Position.Y == 0)
                {
                    seletion.Position = new Point(seletion.Position.X, 120);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            if (e.KeyCode == Keys.NumPad5)
            {
                switch (seletion.Position.Y)
                {
                    case 0:
                        KeyToEdit = "Abduction";
                        EditKey = true;
                        break;

                    case 30:
                        KeyToEdit = "UFOSpeed";
                        EditKey = true;
                        break;

                    case 60:
                        KeyToEdit = "Cannon";
                        EditKey = true;
                        break;

                    case 90:
                        KeyToEdit = "CallUFO";
                        EditKey = true;
                        break;

                    case 120:
                        IniFile Settings = new IniFile(Inipath);
                        CallUFOKey = Keys.U;
                        AbductionKey = Keys.F;
                        CannonKey = Keys.Space;
                        UFOSpeedKey = Keys.Tab;
                        Settings.IniWriteValue("Keyboard", "CallUFO", ((int)CallUFOKey).ToString());
                        Settings.IniWriteValue("Keyboard", "Abduction", ((int)AbductionKey).ToString());
                        Settings.IniWriteValue("Keyboard", "Cannon", ((int)CannonKey).ToString());
                        Settings.IniWriteValue("Keyboard", "UFOSpeed", ((int)UFOSpeedKey).ToString());
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "SELECT", "HUD_FREEMODE_SOUNDSET", 1);
            }
        }

        /// <summary>
        /// Gamepad rebind menu with rows 0 to 210: Abduction, UFOSpeed, Cannon, Shoot, Aim,
        /// CallUFO, EnExUFO, then restore. The capture itself happens in UFO_Tick, which polls
        /// every Buttons member while EditKey is set.
        /// </summary>
        private void MenuEditCont(System.Windows.Forms.KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.NumPad0) && ContEditMenu && !EditKey)
            {
                ContEditMenu = false;
                MenuShow = true;
                seletion.Position = new Point(seletion.Position.X, 0);
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "CANCEL", "HUD_FREEMODE_SOUNDSET", 1);
            }
            // Moves by 30 and wraps between 0 and 210.
            if (e.KeyCode == Keys.NumPad2)
            {
                if (seletion.Position.Y < 210)
                {
                    seletion.Position = new Point(seletion.Position.X, seletion.Position.Y + 30);
                }
                else if (seletion.Position.Y == 210)
                {
                    seletion.Position = new Point(seletion.Position.X, 0);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            else if (e.KeyCode == Keys.NumPad8)
            {
                if (seletion.Position.Y > 0)
                {
                    seletion.Position = new Point(seletion.Position.X, seletion.Position.Y - 30);
                }
                else if (seletion.Position.Y == 0)
                {
                    seletion.Position = new Point(seletion.Position.X, 210);
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "NAV_UP_DOWN", "HUD_FREEMODE_SOUNDSET", 1);
            }
            if (e.KeyCode == Keys.NumPad5)
            {
                switch (seletion.Position.Y)
                {
                    case 0:
                        KeyToEdit = "Abduction";
                        EditKey = true;
                        break;

                    case 30:
                        KeyToEdit = "UFOSpeed";
                        EditKey = true;
                        break;

                    case 60:
                        KeyToEdit = "Cannon";
                        EditKey = true;
                        break;

                    case 90:
                        KeyToEdit = "Shoot";
                        EditKey = true;
                        break;

                    case 120:
                        KeyToEdit = "Aim";
                        EditKey = true;
                        break;

                    case 150:
                        KeyToEdit = "CallUFO";
                        EditKey = true;
                        break;

                    case 180:
                        // EnExUFO is the name EditButtonMode expects for the enter/exit binding.
                        KeyToEdit = "EnExUFO";
                        EditKey = true;
                        break;

                    case 210:
                        IniFile Settings = new IniFile(Inipath);
                        CallUFOBtn = Buttons.RS;
                        AbductionBtn = Buttons.DPad_Up;
                        CannonBtn = Buttons.DPad_Down;
                        UFOSpeedBtn = Buttons.LS;
                        ShootBtn = Buttons.RB;
                        EnExBtn = Buttons.Y;
                        AimBtn = Buttons.LB;

                        Settings.IniWriteValue("Gamepad", "CallUFO", ((int)CallUFOBtn).ToString());
                        Settings.IniWriteValue("Gamepad", "Abduction", ((int)AbductionBtn).ToString());
                        Settings.IniWriteValue("Gamepad", "Cannon", ((int)CannonBtn).ToString());
                        Settings.IniWriteValue("Gamepad", "UFOSpeed", ((int)UFOSpeedBtn).ToString());
                        Settings.IniWriteValue("Gamepad", "Shoot", ((int)ShootBtn).ToString());
                        Settings.IniWriteValue("Gamepad", "Aim", ((int)AimBtn).ToString());
                        Settings.IniWriteValue("Gamepad", "EnterExit", ((int)EnExBtn).ToString());
                        break;
                }
                Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "SELECT", "HUD_FREEMODE_SOUNDSET", 1);
            }
        }

        /// <summary>
        /// Fires the ground strike. It cuts the prop's velocity once by 10%, plays three charging
        /// effects 6 below the prop, blocks this script for 500 ms and stops the effects. Then it
        /// spawns an invisible prop at the same point, rotated -90 about X, with a looped beam
        /// effect. Setting CannonShoot hands that prop to Specials, which moves it each tick and
        /// detonates it.
        /// </summary>
        private void DestructiveCannon()
        { //Canhao que detona
            Vector3 FireCoords = ufo.GetOffsetInWorldCoords(new Vector3(0, 0, -6));
            ufo.Velocity = Vector3.Lerp(ufo.Velocity, new Vector3(0, 0, 0), 0.1f);
            if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
            {
                Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
            }
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            int fx = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_AT_COORD, "scr_alien_charging", FireCoords.X, FireCoords.Y, FireCoords.Z, 0, 0, 0, 10.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, fx, 255.0f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            int fx2 = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_AT_COORD, "scr_alien_charging", FireCoords.X, FireCoords.Y, FireCoords.Z, 0, 0, 0, 10.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, fx2, 255.0f);
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            int fx3 = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_AT_COORD, "scr_alien_charging", FireCoords.X, FireCoords.Y, FireCoords.Z, 0, 0, 0, 10.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, fx3, 255.0f);
            Script.Wait(500);
            Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, fx, false);
            Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, fx2, false);
            Function.Call(Hash.STOP_PARTICLE_FX_LOOPED, fx3, false);
            Cannon = World.CreateProp("w_lr_homing_rocket", FireCoords, new Vector3(-90, 0, 0), false, false);
            Cannon.IsVisible = false;
            if (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, "scr_rcbarry1"))
            {
                Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, "scr_rcbarry1");
            }
            Function.Call(Hash.USE_PARTICLE_FX_ASSET, "scr_rcbarry1");
            beamfx = Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "scr_alien_impact", Cannon, 0, 0, 0, 0, 0, 0, 8.0f, false, false, false);
            Function.Call(Hash.SET_PARTICLE_FX_LOOPED_ALPHA, beamfx, 255.0f);
            CannonShoot = true;
        }

        /// <summary>
        /// Held state of a gamepad binding; the enum value is used as the control index in group 2.
        /// </summary>
        private bool ButtonPressed(Buttons btn)
        {
            return Function.Call<bool>(Hash.IS_DISABLED_CONTROL_PRESSED, 2, (int)btn);
        }

        /// <summary>
        /// True only on the tick the binding was pressed, so toggles fire once per press.
        /// </summary>
        private bool ButtonJustPressed(Buttons btn)
        {
            return Function.Call<bool>(Hash.IS_DISABLED_CONTROL_JUST_PRESSED, 2, (int)btn);
        }

        /// <summary>
        /// Turns a rotation in degrees into a unit direction. Yaw is Z and pitch is X, and yaw 0
        /// points along +Y; the multiplier is π/180. Example: (0, 0, 90) gives yaw π/2, so X = -1,
        /// Y ≈ 0 and Z = 0. Pitch -30 gives Z = -0.5 and a horizontal length of cos 30 ≈ 0.866. The
        /// result has length 1 because horizontal² + sin² pitch = 1.
        /// </summary>
        private static Vector3 RotToDir(Vector3 rotation)
        {
            float yaw = rotation.Z * 0.0174532924f;
            float pitch = rotation.X * 0.0174532924f;
            float horizontal = Math.Abs((float)Math.Cos(pitch));
            return new Vector3()
            {
                X = -(float)Math.Sin(yaw) * horizontal,
                Y = (float)Math.Cos(yaw) * horizontal,
                Z = (float)Math.Sin(pitch)
            };
        }
    }
}
