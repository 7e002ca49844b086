/*
 * Polls the keyboard once per update and turns presses into actions that depend on the current
 * game state. In GamePlay and OutOfPlay, C, X and Z drive the player-controlled players. In Intro,
 * TeamSelect, GameOver and Credits, Z (plus Escape in Credits) advances the state or exits. The
 * _keyPressed latch blocks new actions after one fires, and the sampled state is kept for other
 * code through getKeyboardState.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SoccerRush
{
    public class KeyboardHandler : GameComponent
    {
        private SoccerRush _game;
        private KeyboardState _keyboardState;
        /// <summary>
        /// Starts false, so a key already held when the component first updates acts right away.
        /// </summary>
        private bool _keyPressed = false;
        private float _elapsedTime;

        public KeyboardHandler(SoccerRush game) : base(game)
        {
            _game = game;
            game.Components.Add(this);
        }

        public override void Update(GameTime gameTime)
        {
            _elapsedTime += gameTime.ElapsedGameTime.Milliseconds;

            // Sampled once per update. Every check below and getKeyboardState see this same
            // snapshot.
            _keyboardState = Keyboard.GetState();
            // One action per key press: once a key has acted, nothing more happens until Z, X
            // and C are all up.
            if (!_keyPressed)
            {
                if (_game.getGameState().getState() == GameState.State.GamePlay || _game.getGameState().getState() == GameState.State.OutOfPlay)
                {
                    // C boosts every player-controlled player, since the loop has no break. It is
                    // separate from the X/Z if/else, so holding C together with X or Z does both
                    // in the same update.
                    if (_keyboardState.IsKeyDown(Keys.C))
                    {
                        _keyPressed = true;
                        Player[] players = _game.getPlayerManager().getPlayers();
                        for (int i = players.Length - 1; i >= 0; --i)
                        {
                            if (players[i].getPlayerControlled())
                            {
                                players[i].handleBoostEvent();
                            }
                        }
                    }
                    // X and Z share one if/else, so with both down only the pass happens. Scanning
                    // from the end and breaking means only the last player-controlled player in
                    // the array acts. The arrow keys held at that moment become its direction
                    // flags.
                    if (_keyboardState.IsKeyDown(Keys.X))
                    {
                        _keyPressed = true;
                        Player[] players = _game.getPlayerManager().getPlayers();
                        for (int i = players.Length - 1; i >= 0; --i)
                        {
                            if (players[i].getPlayerControlled())
                            {
                                players[i].handlePassEvent(_keyboardState.IsKeyDown(Keys.Up), _keyboardState.IsKeyDown(Keys.Down), _keyboardState.IsKeyDown(Keys.Left), _keyboardState.IsKeyDown(Keys.Right));
                                break;
                            }
                        }
                    }
                    else if (_keyboardState.IsKeyDown(Keys.Z))
                    {
                        _keyPressed = true;
                        Player[] players = _game.getPlayerManager().getPlayers();
                        for (int i = players.Length - 1; i >= 0; --i)
                        {
                            if (players[i].getPlayerControlled())
                            {
                                // Same selection as the pass: only the last player-controlled
                                // player kicks, with the arrow keys as direction.
                                players[i].handleKickEvent(_keyboardState.IsKeyDown(Keys.Up), _keyboardState.IsKeyDown(Keys.Down), _keyboardState.IsKeyDown(Keys.Left), _keyboardState.IsKeyDown(Keys.Right));
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (_game.getGameState().getState() == GameState.State.Intro)
                    {
                        if (_keyboardState.IsKeyDown(Keys.Z))
                        {
                            _keyPressed = true;
                            _game.getGameState().startTeamSelect();
                        }
                    }
                    else if (_game.getGameState().getState() == GameState.State.TeamSelect)
                    {
                        if (_keyboardState.IsKeyDown(Keys.Z))
                        {
                            // The latch is set only when the game actually starts. If a country is
                            // missing or getSelectState() is nonzero, holding Z retries on every
                            // update and starts the game as soon as all three conditions hold.
                            if (_game.getGameState().isCPUCountrySelected() && _game.getGameState().isHumanCountrySelected() && _game.getUITextManager().getSelectState() == 0)
                            {
                                _keyPressed = true;
                                _game.getGameState().startGame();
                            }
                        }
                    }
                    else if (_game.getGameState().getState() == GameState.State.GameOver)
                    {
                        if (_keyboardState.IsKeyDown(Keys.Z))
                        {
                            // Setting the latch keeps this same Z press from also exiting through
                            // the Credits branch on a later update.
                            _keyPressed = true;
                            _game.getGameState().startCredits();
                        }
                    }
                    else if (_game.getGameState().getState() == GameState.State.Credits)
                    {
                        // No latch is set here. While a Z press from GameOver is still held, this
                        // whole block is skipped, so Escape does nothing until Z, X and C are
                        // released.
                        if (_keyboardState.IsKeyDown(Keys.Z) || _keyboardState.IsKeyDown(Keys.Escape))
                        {
                            _game.Exit();
                        }
                    }
                }
            }

            // The latch lets go only once C, X and Z are all up, so a held key acts once.
            if (_keyPressed && !_keyboardState.IsKeyDown(Keys.Z) && !_keyboardState.IsKeyDown(Keys.X) && !_keyboardState.IsKeyDown(Keys.C))
            {
                _keyPressed = false;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Returns the snapshot from this component's last Update, not a fresh poll.
        /// </summary>
        public KeyboardState getKeyboardState()
        {
            return _keyboardState;
        }
    }
}
