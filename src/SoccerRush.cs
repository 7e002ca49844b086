/*
 * Hosts the match. Initialize builds the field, players, ball, input handlers, AI, state machine,
 * UI text, match clock and streaker, passing each this game so they can reach one another through
 * the get accessors. Update only drives music by game state, keeping each looping cue in a field
 * so the same cue is not started twice, and leaves gameplay to the components through base.Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace SoccerRush
    {
    /// <summary>
    /// Main class for the game.
    /// </summary>
    public class SoccerRush : Microsoft.Xna.Framework.Game
        {
        /// <summary>
        /// Public, so other code can reach the graphics device manager directly.
        /// </summary>
        public GraphicsDeviceManager _graphics;
        Field _field;
        PlayerManager _playerManager;
        Ball _ball;
        KeyboardHandler _keyboardHandler;
        IconManager _iconManager;
        AIController _AIController;
        GameState _gameState;
        BallMonitor _ballMonitor;
        UITextManager _uiTextManager;
        AudioManager _audioManager;
        MouseHandler _mouseHandler;
        MatchTime _matchTime;
        Streaker _theStreaker;
        
        /// <summary>
        /// Each cue field holds the cue last returned by PlayIfNotPlaying, so the next frame's call
        /// can check it before starting the sound again.
        /// </summary>
        Cue _titleMusicCue;
        Cue _crowdMusicCue;

        public SoccerRush()
            {
            _graphics = new GraphicsDeviceManager(this);
            _graphics.PreferredBackBufferWidth = GameConstants.RESOLUTION_X;
            _graphics.PreferredBackBufferHeight = GameConstants.RESOLUTION_Y;
            _graphics.ApplyChanges();
            this.Window.Title = "Narcoleptic Soccer Rush!";
            Content.RootDirectory = "Content";
            }

        protected override void Initialize()
            {
            _field = new Field(this);
            _playerManager = new PlayerManager(this);
            _ball = new Ball(this);
            _iconManager = new IconManager(this);
            _keyboardHandler = new KeyboardHandler(this);
            _AIController = new AIController(this);
            _gameState = new GameState(this);
            _ballMonitor = new BallMonitor(this);
            _uiTextManager = new UITextManager(this);
            _audioManager = new AudioManager();
            _mouseHandler = new MouseHandler(this);
            _matchTime = new MatchTime(this);
            _theStreaker = new Streaker(this);
            // The subsystems are built before base.Initialize, which in XNA initializes the
            // registered components and then calls LoadContent, so their textures load at that
            // point; they are constructed in this order.
            base.Initialize();
            }

        protected override void LoadContent()
            {
            }

        protected override void UnloadContent()
            {
            }
        
        protected override void Update(GameTime gameTime)
            {
            if (_gameState.getState() == GameState.State.Intro)
                {
                // Runs on every Intro frame, holding the ball at world point (1136, 624) while the
                // title screen shows.
                getBall().setGamePosition( new Vector2(1136, 624));            // for screenshot
                _titleMusicCue = _audioManager.PlayIfNotPlaying("TitleScreenMusic", _titleMusicCue);
                } 

            else if(_gameState.getState() == GameState.State.TeamSelect)
            {
            
            }
            
            else if (_gameState.getState() == GameState.State.GamePlay)
                {
                // In GamePlay the crowd loop is started again only if its cue is not playing; the
                // title cue is stopped only through stopTitleMusic.
                _crowdMusicCue = _audioManager.PlayIfNotPlaying("Crowd", _crowdMusicCue);
                }

            base.Update(gameTime);
            }

        protected override void Draw(GameTime gameTime)
            {
            // Cleared before base.Draw so the components paint over a black frame in DrawOrder.
            _graphics.GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
            }

        public Ball getBall()
            {
            return _ball;
            }

        public Field getField()
            {
            return _field;
            }

        public PlayerManager getPlayerManager()
            {
            return _playerManager;
            }

        public KeyboardHandler getKeyboardHandler()
            {
            return _keyboardHandler;
            }

        public GameState getGameState()
            {
            return _gameState;
            }

        public BallMonitor getBallMonitor()
            {
            return _ballMonitor; 
            }

        public AIController getAIController()
            {
            return _AIController;
            }

        public void stopTitleMusic()
        {
            if (_titleMusicCue != null)
            {
                _audioManager.Stop(_titleMusicCue);
                // Clearing the field makes a repeat call do nothing, and the next Intro frame then
                // hands PlayIfNotPlaying a null cue.
                _titleMusicCue = null;
            }
        }
        public AudioManager getAudioManager()
        {
            return _audioManager;
        }

        public MatchTime getMatchTime()
        {
            return _matchTime; 
        }

        public UITextManager getUITextManager()
        {
            return _uiTextManager;
        }

        public Streaker getStreaker() { return _theStreaker; }
        }    
    }
