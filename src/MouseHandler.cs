/*
 * Shows a cursor and turns left clicks into country picks, both only on the team-select screen.
 * Update copies the mouse position into _dPosition. On the press edge of the left button it tests
 * a 32-by-32 box at the cursor against the four flag rectangles from GameConstants and forwards a
 * hit to the game state as a human or CPU country choice. Clicks that hit no flag, and every click
 * once both sides are chosen, play the "Invalid" sound. Draw paints the cursor texture at the same
 * position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SoccerRush
{
    public class MouseHandler : DrawableGameComponent
    {
        /// <summary>
        /// Starts at (400, 300) and is overwritten with the mouse position on every TeamSelect
        /// update.
        /// </summary>
        private Vector2 _dPosition;
        private Texture2D _cursorSprite;
        private SpriteBatch _spriteBatch;
        private MouseState _mouseState;
        private SoccerRush _game;
        /// <summary>
        /// Press latch: a click acts once per press. It is cleared only by a release seen during
        /// TeamSelect, so a button held while leaving that screen stays latched until it is
        /// released back on it.
        /// </summary>
        private bool _mousePressed;

        public MouseHandler(SoccerRush game) : base(game)
        {
            game.Components.Add(this);
            this.DrawOrder = GameConstants.DRAW_MOUSE;
            _game = game;
            _dPosition = new Vector2(400, 300);
        }

        public override void Update(GameTime gameTime)
        {
            if (_game.getGameState().getState() == GameState.State.TeamSelect)
            {
                _mouseState = Mouse.GetState();
                _dPosition.X = _mouseState.X;
                _dPosition.Y = _mouseState.Y;

                if (_mousePressed == false && _mouseState.LeftButton == ButtonState.Pressed)
                {
                    _mousePressed = true;

                    // The box's top-left is the mouse point, so a flag counts as hit when it
                    // overlaps the 32 pixels right of and below the pointer. That is where Draw
                    // places the cursor sprite.
                    Rectangle cursorBounds = new Rectangle((int)_dPosition.X, (int)_dPosition.Y, 32, 32);

                    // This check comes before any flag test, so once both sides are chosen every
                    // click is refused. The flags are then tested in a fixed order, and a box
                    // overlapping two flags picks the first one listed.
                    if (_game.getGameState().isHumanCountrySelected() && _game.getGameState().isCPUCountrySelected())
                    {
                        _game.getAudioManager().Play("Invalid");
                    }
                    else if (cursorBounds.Intersects(GameConstants.FLAG_AFROTOPIANS))
                    {
                        // The first flag clicked becomes the human side and the next becomes the
                        // CPU side. Clicking the human's own flag again is refused by
                        // chooseCPUCountry.
                        if (!_game.getGameState().isHumanCountrySelected())
                        {
                            _game.getGameState().chooseHumanCountry(GameConstants.TEAM_AFRO);
                        }
                        else if (!_game.getGameState().isCPUCountrySelected())
                        {
                            _game.getGameState().chooseCPUCountry(GameConstants.TEAM_AFRO);
                        }
                    }
                    else if (cursorBounds.Intersects(GameConstants.FLAG_BECKHAMISTS))
                    {
                        if (!_game.getGameState().isHumanCountrySelected())
                        {
                            _game.getGameState().chooseHumanCountry(GameConstants.TEAM_BECKHAMISTS);
                        }
                        else if (!_game.getGameState().isCPUCountrySelected())
                        {
                            _game.getGameState().chooseCPUCountry(GameConstants.TEAM_BECKHAMISTS);
                        }
                    }
                    else if (cursorBounds.Intersects(GameConstants.FLAG_AMAZONS))
                    {
                        if (!_game.getGameState().isHumanCountrySelected())
                        {
                            _game.getGameState().chooseHumanCountry(GameConstants.TEAM_AMAZONS);
                        }
                        else if (!_game.getGameState().isCPUCountrySelected())
                        {
                            _game.getGameState().chooseCPUCountry(GameConstants.TEAM_AMAZONS);
                        }
                    }
                    else if (cursorBounds.Intersects(GameConstants.FLAG_TIGERITES))
                    {
                        if (!_game.getGameState().isHumanCountrySelected())
                        {
                            _game.getGameState().chooseHumanCountry(GameConstants.TEAM_TIGERITES);
                        }
                        else if (!_game.getGameState().isCPUCountrySelected())
                        {
                            _game.getGameState().chooseCPUCountry(GameConstants.TEAM_TIGERITES);
                        }
                    }
                    else
                    {
                        _game.getAudioManager().Play("Invalid");
                    }
                }
                else if (_mousePressed == true && _mouseState.LeftButton == ButtonState.Released)
                {
                    _mousePressed = false;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (_game.getGameState().getState() == GameState.State.TeamSelect)
            {
                _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                // Drawn with its top-left at the mouse point, matching the hit box used in Update.
                _spriteBatch.Draw(_cursorSprite, _dPosition, Color.White);
                _spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        protected override void LoadContent()
        {
            // Created here, so Draw relies on LoadContent having run before its first call.
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            _cursorSprite = _game.Content.Load<Texture2D>("textures\\cursor");
            base.LoadContent();
        }
    }
}
