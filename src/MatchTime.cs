using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SoccerRush
{
    /// <summary>
    /// This class is used to control the clock during play, which is based on a maximum time, and decreases to 0.
    /// </summary>
    public class MatchTime : GameComponent
    {
        /// <summary>
        /// This constant contains the maximum time limit in milliseconds.
        /// </summary>
        private const float MAX_MATCH_TIME = 300000f;

        /// <summary>
        /// This is a string that represents the time in a human-readable format.
        /// </summary>
        string _currTimeString;

        /// <summary>
        /// This attribute contains a reference to the game object.
        /// </summary>
        SoccerRush _game;

        /// <summary>
        /// This attribute contains the current time in milliseconds.
        /// </summary>
        float _currTime = MAX_MATCH_TIME;

        /// <summary>
        /// This constructor registers this game component with the game, and stores a reference to the game object.
        /// </summary>
        /// <param name="game">This parameter contains a reference to the game object.</param>
        public MatchTime(SoccerRush game)
            : base(game)
        {
            // The component adds itself to the game's component list, so the caller must not add
            // it a second time.
            game.Components.Add(this);
            _game = game;
        }

        /// <summary>
        /// This method initializes the attributes of this class.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// This method updates the state of this game component, decreasing the clock, and ending the game when it does reach 0.
        /// </summary>
        /// <param name="gameTime">This paramter contains a reference to the game time object.</param>
        public override void Update(GameTime gameTime)
        {
            switch (_game.getGameState().getState())
            {
                case GameState.State.Intro:
                    break;
                case GameState.State.TeamSelect:
                    break;
                case GameState.State.GamePlay:
                    // Elapsed milliseconds are subtracted each GamePlay frame and the result is
                    // clamped to 0..300000, so the clock never shows a negative time.
                    _currTime = MathHelper.Clamp(_currTime - gameTime.ElapsedGameTime.Milliseconds,0, MAX_MATCH_TIME);

                    // At zero the match ends only when the scores differ. With a tied score the
                    // clock stays at 0 and play goes on until one side leads, so the next goal
                    // ends the match.
                    if (_currTime <= 0 && _game.getGameState().getLScore() != _game.getGameState().getRScore())
                    {
                        _game.getGameState().toGameOver();
                    }
                    break;
                case GameState.State.GameOver:
                    break;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// This method returns the current time, in milliseconds.
        /// </summary>
        /// <returns>The current value of the clock in milliseconds.</returns>
        public float getTime()
        {
            return _currTime;
        }

        /// <summary>
        /// This method returns a human-readable version of the current match time.
        /// </summary>
        /// <returns>The human-readable time as a string.</returns>
        public string getTimeString()
        {
            // Whole minutes are truncated from the millisecond count, so 299500 ms gives 4
            // minutes.
            int currTimeMinutes = (int)(_currTime / 60000);
            // Seconds wrap at 60 and truncate, so 299500 ms gives 59 and the string reads "4:59";
            // a full 300000 ms gives "5:00".
            int currTimeSeconds = (int)((_currTime / 1000) % 60);

            // need to add a '0' for the extra second
            if (currTimeSeconds < 10)
            {
                // Seconds under ten get a leading zero, so 65000 ms reads "1:05" and not "1:5".
                _currTimeString = currTimeMinutes.ToString() + ":0" + currTimeSeconds.ToString();
            }
            else
            {
                _currTimeString = currTimeMinutes.ToString() + ":" + currTimeSeconds.ToString();
            }

            return _currTimeString;
        }

        /// <summary>
        /// This method is called to reset the clock; it currently leaves the clock unchanged.
        /// </summary>
        public void resetClock()
        {
        }
    }
}
