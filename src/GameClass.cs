/*
 * Runs the game loop as a state machine in which the static State value picks the screen to update
 * and draw each frame. State is public and static, so other code can switch screens by assigning
 * it. base.Initialize runs LoadContent, which fills the shared texture dictionary, font dictionary
 * and sound engine, then builds the screens from those textures. Update always refreshes input,
 * tilt and the text color generator before it dispatches on State. Draw renders the chosen screen
 * into an offscreen target and copies it to the back buffer through the effect chosen by
 * SetEffect.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Engine.GameEngine;
using Engine.GameEngine.Game_Screens;
using Engine.Game;

namespace Engine
{
    public class GameClass : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Tilt tilt;

        /// <summary>
        /// Holds the latest tilt reading. tilt_ReadingChanged overwrites it whenever Tilt raises
        /// ReadingChanged, and it is the zero vector until the first reading arrives.
        /// </summary>
        static Vector3 accelerometerData;
        public static Vector3 AccelerometerData
        {
            get { return GameClass.accelerometerData; }
        }

        /// <summary>
        /// Created in the constructor from the default adapter's current display mode size, before
        /// the graphics device exists. It is then passed to the camera and to each new MainGame.
        /// </summary>
        public static Screen gameScreen;
        public static GameState State { get; set; }

        InputControl inputControl;
        Camera camera;
        static SoundEngine soundEngine;
        public static SoundEngine GameSoundEngine
        {
            get { return GameClass.soundEngine; }
        }

        /// <summary>
        /// Index 0 holds null, which makes SpriteBatch draw the final pass with its default
        /// shading, and index 1 holds the loaded full-screen shader. Draw indexes this list with
        /// currentEffect, so currentEffect must stay within 0 to Count minus 1.
        /// </summary>
        static List<Effect> effects = new List<Effect>();
        static int currentEffect = 0;

        /// <summary>
        /// Shared with the screens through Textures. Dictionary.Add throws on a repeated key, so
        /// each key can be registered only once.
        /// </summary>
        static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
        public static Dictionary<string, Texture2D> Textures
        {
            get { return GameClass.textures; }
        }

        static Dictionary<string, SpriteFont> spriteFonts = new Dictionary<string, SpriteFont>();
        public static Dictionary<string, SpriteFont> SpriteFonts
        {
            get { return GameClass.spriteFonts; }
        }

        public static RandomColorGenerator GlobalTextColorGenerator;

        /// <summary>
        /// Background animation that is updated and drawn only on the menu-style states, and not
        /// during Game, Pause or GameOver.
        /// </summary>
        RandomRectangles rectangles;

        public static Random rnd = new Random();
        public static Color BackgroundColor = new Color(0.1f, 0.1f, 0.1f);
        public static GameplayMode Mode = GameplayMode.CLASSIC;
        public static bool dynamicSound = false;
        

        /// <summary>
        /// Offscreen target the same size as the back buffer. Each frame is composed here first so
        /// that a single effect can be applied to the whole image in one draw.
        /// </summary>
        RenderTarget2D renderTarget;

        GameOver gameOver;
        MainMenu mainMenu;
        Options options;
        /// <summary>
        /// Static so that the static NewGame can replace it. It stays null until NewGame runs.
        /// </summary>
        static MainGame game;
        PauseScreen pause;
        StartScreen startScreen;
        Instructions instructions;
        GameModes gameModes;
        CreditsScreen credits;

        string padOneDebugText = String.Empty;
        string padTwoDebugText = String.Empty;

        public GameClass()
        {
            graphics = new GraphicsDeviceManager(this);
            // Built here, not in LoadContent, so that gameScreen already exists when the camera
            // and screens that take it are created.
            gameScreen = new Screen(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width, GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height, true, this);

            this.Deactivated += new EventHandler<EventArgs>(GameClass_Deactivated);
            this.Activated += new EventHandler<EventArgs>(GameClass_Activated);
            State = GameState.StartScreen;

            Content.RootDirectory = "Content";
        }

        void GameClass_Activated(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Losing focus during play moves the game to Pause, so it stays frozen until the pause
        /// screen changes State. Every other state is left unchanged, and the Activated handler
        /// does nothing.
        /// </summary>
        void GameClass_Deactivated(object sender, EventArgs e)
        {
            if (State == GameState.Game)
                State = GameState.Pause;
        }

        public GraphicsDeviceManager GetGraphicsDeviceManager
        {
            get { return graphics; }
        }

        protected override void Initialize()
        {
            this.IsMouseVisible = true;
            // base.Initialize calls LoadContent, so the render target below is created only after
            // content has loaded, and LoadContent must not use it.
            base.Initialize();


            // Sized from the back buffer at this moment, and it keeps this size for the rest of
            // the run.
            renderTarget = new RenderTarget2D(GraphicsDevice, GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight);
            
            
        }
        
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Global resources, i.e. resources that are used by more than one screen.
            textures.Add("idleButton", Content.Load<Texture2D>("Idle"));
            // Some keys differ from their asset names (idleButton loads Idle), so screens must
            // look textures up by key, not by asset name.
            textures.Add("pressedButton", Content.Load<Texture2D>("Pressed"));
            spriteFonts.Add("mainFont", Content.Load<SpriteFont>("mainFont"));
            textures.Add("testPicture", Content.Load<Texture2D>("testPicture"));
            textures.Add("SliderPaddle", Content.Load<Texture2D>("SliderPaddle"));
            textures.Add("Slider", Content.Load<Texture2D>("Slider"));
            textures.Add("CheckBoxTicked", Content.Load<Texture2D>("CheckBoxTIcked"));
            textures.Add("CheckBoxUnticked", Content.Load<Texture2D>("CheckBoxUnticked"));
            textures.Add("coin", Content.Load<Texture2D>("Coin"));
            textures.Add("particle", Content.Load<Texture2D>("Particle"));
            textures.Add("Background", Content.Load<Texture2D>("Background"));
            textures.Add("MenuBackground", Content.Load<Texture2D>("MenuBackground"));
            textures.Add("pauseBackground", Content.Load<Texture2D>("pauseBackground"));
            textures.Add("OptionsBackground", Content.Load<Texture2D>("OptionsBackground"));
            textures.Add("GameOverBackground", Content.Load<Texture2D>("GameOverBackground"));
            textures.Add("ScoreParticle", Content.Load<Texture2D>("ScoreParticle"));
            textures.Add("StartBackground", Content.Load<Texture2D>("startBackground"));
            textures.Add("SliderSelected", Content.Load<Texture2D>("SliderSelected"));
            textures.Add("WhiteSquare", Content.Load<Texture2D>("WhiteSquare"));
            textures.Add("Rectangle", Content.Load<Texture2D>("rectangle"));
            textures.Add("CooldownBar",Content.Load<Texture2D>("CooldownBar"));
            textures.Add("Progress", Content.Load<Texture2D>("progress"));
            textures.Add("CheckBoxSelected", Content.Load<Texture2D>("CheckBoxSelected"));
            textures.Add("Instructions", Content.Load<Texture2D>("Instructions"));
            // The sound engine must exist before AddSong, AddSound and the PlaySong call further
            // down.
            soundEngine = new SoundEngine(true, true, Content);
            soundEngine.AddSong("song");
            soundEngine.AddSound("menuClick2");
            soundEngine.AddSound("CharDeath");
            soundEngine.AddSound("DeathRay");
            soundEngine.AddSound("MenuNav");
            soundEngine.AddSound("MenuSel");
            soundEngine.AddSound("Win");


            // Screens are built only after the dictionary is filled because they index textures by
            // key; a missing key throws KeyNotFoundException.
            mainMenu = new MainMenu(textures["MenuBackground"]);
            camera = new Camera(gameScreen, true, true);
            

            tilt = new Tilt(Microsoft.Xna.Framework.Input.Keys.A);
            pause = new PauseScreen(textures["pauseBackground"]);
            gameOver = new GameOver(textures["GameOverBackground"], camera);
            // Each reading is stored in accelerometerData, where any code can read it through
            // AccelerometerData.
            tilt.ReadingChanged += tilt_ReadingChanged;

            inputControl = new InputControl(Services, Window.Handle);

            startScreen = new StartScreen(textures["StartBackground"]);
            GlobalTextColorGenerator = new RandomColorGenerator(Color.LightBlue, Color.Red);

            rectangles = new RandomRectangles(12);
           
            // Music starts as soon as content has loaded, so it already plays on the start screen.
            GameSoundEngine.PlaySong("song");

            // The order of these two Adds fixes the ids that SetEffect accepts: 0 for no effect
            // and 1 for the shader.
            effects.Add(null);

            effects.Add(Content.Load<Effect>("FullscreenShader"));
            instructions = new Instructions(textures["Instructions"]);
            gameModes = new GameModes(textures["MenuBackground"]);
            credits = new CreditsScreen(textures["MenuBackground"]);
        }

        private void tilt_ReadingChanged(object sender, TiltEventArgs e)
        {
            // Builds a new vector from the event's X, Y and Z, replacing the previous reading
            // completely.
            accelerometerData = new Vector3(e.X, e.Y, e.Z);
        }

        protected override void UnloadContent()
        {
            
        }

        protected override void Update(GameTime gameTime)
        {



            // Input, tilt and the color generator update first and in every state, so the screen
            // dispatched below sees this frame's input.
            inputControl.Update();
            tilt.Update();
            GlobalTextColorGenerator.Update(gameTime);
            // Set to true on every frame and cleared only in the Game case, so leaving Game turns
            // the screen saver back on from the next frame.
            Guide.IsScreenSaverEnabled = true;
            

            switch (State)
            {
                case GameState.StartScreen:
                    rectangles.Update(gameTime, inputControl);
                    startScreen.Update(inputControl);
                    break;
                case GameState.MainMenu:
                    rectangles.Update(gameTime, inputControl);
                    mainMenu.Update(inputControl);
                    break;
                case GameState.Pause:
                    // Only the pause screen updates here, so the game stands still while Draw
                    // keeps showing it underneath.
                    pause.Update(inputControl);
                    break;
                case GameState.Options:
                    rectangles.Update(gameTime, inputControl);
                    // Options is built lazily on the first Update or Draw in this state, whichever
                    // runs first. Both check for null, and later frames reuse the same instance.
                    if(options == null)
                    {
                        options = new Options(textures["OptionsBackground"]);
                    }
                    options.Update(inputControl);
                    break;

                case GameState.Game:
                    Guide.IsScreenSaverEnabled = false;
                    // game must not be null here; only NewGame creates it.
                    game.Update(gameTime, inputControl);
                    // Resets the camera transformation to identity after each game update,
                    // replacing any value set during that update.
                    camera.Transformation = Matrix.Identity;
                    break;

                case GameState.GameOver:
                    // The game keeps updating behind the game over screen, which also receives the
                    // frame time.
                    game.Update(gameTime, inputControl);
                    gameOver.Update(inputControl, gameTime);
                    break;

                case GameState.GameModes:
                    rectangles.Update(gameTime, inputControl);
                    gameModes.Update(inputControl);
                    break;
                case GameState.Credits:
                    rectangles.Update(gameTime, inputControl);
                    credits.Update(inputControl, gameTime);
                    break;
                case GameState.Exit:
                    // Exit ends the run once this frame completes; base.Update below still runs.
                    this.Exit();
                    break;
                case GameState.Instructions:
                    rectangles.Update(gameTime, inputControl);
                    instructions.Update(inputControl);
                    break;
                   
            }


            
            base.Update(gameTime);
        }

        /// <summary>
        /// Builds one text line per pad: the pad index, the left thumbstick vector, then the name
        /// of each pressed button in a fixed order. For example, with A and DPad Up held on pad
        /// one, padOneDebugText ends with " A Up". Each call rebuilds both strings from scratch.
        /// </summary>
        private void ButtonDebugCheck()
        {
            padOneDebugText = inputControl.PadOneIndex.ToString() + ": ";
            padOneDebugText += " " + inputControl.PadOneState.ThumbSticks.Left.ToString();
            if (inputControl.PadOneState.Buttons.Start == ButtonState.Pressed) { padOneDebugText += " Start"; }
            if (inputControl.PadOneState.Buttons.Back == ButtonState.Pressed) { padOneDebugText += " Back"; }
            if (inputControl.PadOneState.Buttons.X == ButtonState.Pressed) { padOneDebugText += " X"; }
            if (inputControl.PadOneState.Buttons.Y == ButtonState.Pressed) { padOneDebugText += " Y"; }
            if (inputControl.PadOneState.Buttons.A == ButtonState.Pressed) { padOneDebugText += " A"; }
            if (inputControl.PadOneState.Buttons.B == ButtonState.Pressed) { padOneDebugText += " B"; }
            if (inputControl.PadOneState.Buttons.LeftStick == ButtonState.Pressed) { padOneDebugText += " LeftStick"; }
            if (inputControl.PadOneState.Buttons.LeftShoulder == ButtonState.Pressed) { padOneDebugText += " LeftShoulder"; }
            if (inputControl.PadOneState.Buttons.RightStick == ButtonState.Pressed) { padOneDebugText += " RightStick"; }
            if (inputControl.PadOneState.Buttons.RightShoulder == ButtonState.Pressed) { padOneDebugText += " RightShoulder"; }
            if (inputControl.PadOneState.DPad.Up == ButtonState.Pressed) { padOneDebugText += " Up"; }
            if (inputControl.PadOneState.DPad.Down == ButtonState.Pressed) { padOneDebugText += " Down"; }
            if (inputControl.PadOneState.DPad.Left == ButtonState.Pressed) { padOneDebugText += " Left"; }
            if (inputControl.PadOneState.DPad.Right == ButtonState.Pressed) { padOneDebugText += " Right"; }
            
            // Repeats the same steps for pad two's state.
            padTwoDebugText = inputControl.PadTwoIndex.ToString() + ": ";
            padTwoDebugText += " " + inputControl.PadTwoState.ThumbSticks.Left.ToString();
            if (inputControl.PadTwoState.Buttons.Start == ButtonState.Pressed) { padTwoDebugText += " Start"; }
            if (inputControl.PadTwoState.Buttons.Back == ButtonState.Pressed) { padTwoDebugText += " Back"; }
            if (inputControl.PadTwoState.Buttons.X == ButtonState.Pressed) { padTwoDebugText += " X"; }
            if (inputControl.PadTwoState.Buttons.Y == ButtonState.Pressed) { padTwoDebugText += " Y"; }
            if (inputControl.PadTwoState.Buttons.A == ButtonState.Pressed) { padTwoDebugText += " A"; }
            if (inputControl.PadTwoState.Buttons.B == ButtonState.Pressed) { padTwoDebugText += " B"; }
            if (inputControl.PadTwoState.Buttons.LeftStick == ButtonState.Pressed) { padTwoDebugText += " LeftStick"; }
            if (inputControl.PadTwoState.Buttons.LeftShoulder == ButtonState.Pressed) { padTwoDebugText += " LeftShoulder"; }
            if (inputControl.PadTwoState.Buttons.RightStick == ButtonState.Pressed) { padTwoDebugText += " RightStick"; }
            if (inputControl.PadTwoState.Buttons.RightShoulder == ButtonState.Pressed) { padTwoDebugText += " RightShoulder"; }
            if (inputControl.PadTwoState.DPad.Up == ButtonState.Pressed) { padTwoDebugText += " Up"; }
            if (inputControl.PadTwoState.DPad.Down == ButtonState.Pressed) { padTwoDebugText += " Down"; }
            if (inputControl.PadTwoState.DPad.Left == ButtonState.Pressed) { padTwoDebugText += " Left"; }
            if (inputControl.PadTwoState.DPad.Right == ButtonState.Pressed) { padTwoDebugText += " Right"; }
        }

        /// <summary>
        /// Resets the game over screen and the progress bars before constructing the new MainGame,
        /// then clears the score. Update and Draw need this to have run before State enters Game,
        /// Pause or GameOver.
        /// </summary>
        public static void NewGame()
        {
            GameOver.Reset();
            PlayerCharacter.ClearProgressBars();
            game = new MainGame(gameScreen);
            MainGame.ResetScore();
        }

        protected override void Draw(GameTime gameTime)
        {
            // Everything drawn in the state switch goes into renderTarget, not into the back
            // buffer.
            GraphicsDevice.SetRenderTarget(renderTarget);
            GraphicsDevice.Clear(BackgroundColor);

            
            
            
            
            // Screen.ScaleMatrix applies to every screen. Deferred mode keeps the call order, so
            // later draws appear on top of earlier ones.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Screen.ScaleMatrix);


            // There is no Exit case, so in that state the frame shows only the cleared background.
            switch (State)
            {
                case GameState.StartScreen:
                    rectangles.Draw(spriteBatch);
                    startScreen.Draw(spriteBatch);
                    break;
                case GameState.Options:
                    rectangles.Draw(spriteBatch);
                    if (options == null)
                    {
                        options = new Options(textures["OptionsBackground"]);
                    }
                    options.Draw(spriteBatch);

                    break;
                case GameState.Game:
                    game.Draw(spriteBatch);
                    break;
                case GameState.MainMenu:
                    rectangles.Draw(spriteBatch);
                    mainMenu.Draw(spriteBatch);
                    break;
                case GameState.Pause:
                    // The game is drawn first and the overlay second, so the overlay appears on
                    // top; GameOver follows the same order.
                    game.Draw(spriteBatch);
                    pause.Draw(spriteBatch);
                    break;
                case GameState.GameOver:
                    game.Draw(spriteBatch);
                    gameOver.Draw(spriteBatch);
                    break;
                case GameState.Instructions:
                    rectangles.Draw(spriteBatch);
                    instructions.Draw(spriteBatch);
                    break;
                case GameState.GameModes:
                    rectangles.Draw(spriteBatch);
                    gameModes.Draw(spriteBatch);
                    break;
                case GameState.Credits:
                    rectangles.Draw(spriteBatch);
                    credits.Draw(spriteBatch);
                    break;
            }
            
            spriteBatch.End();

            // The target must be unbound before it can be used as a texture in the second pass.
            GraphicsDevice.SetRenderTarget(null);

            
            // Uses the identity matrix because scaling was already applied in the first pass. With
            // id 0 the effect is null, so the target is drawn with default shading.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, effects[currentEffect], Matrix.Identity);
                spriteBatch.Draw(renderTarget, Vector2.Zero, Color.White);
            spriteBatch.End();
    
        }

        /// <summary>
        /// shaderId must be 0 or 1, because Draw indexes effects with it and any other value throws
        /// there.
        /// </summary>
        public static void SetEffect(int shaderId)
        {
            currentEffect = shaderId;
        }

        public static int GetEffect()
        {
            return currentEffect;
        }

        /// <summary>
        /// The static Mode field holds one of these values and starts as CLASSIC.
        /// </summary>
        public enum GameplayMode
        {
            CLASSIC,
            FUN,
            STEALTH,
            COOP,
        }
    }

    /// <summary>
    /// Update handles every value of this enum, while Draw has no case for Exit.
    /// </summary>
    public enum GameState
    {
        StartScreen,//0
        GameModes,//1
        MainMenu,//2
        Game,//3
        GameOver,//4
        Pause,//5
        Options,//6
        Exit, //7
        Instructions, //8
        Credits,//9
    }
}
