/*
 * Draws the scrolling pitch, the stands around it and the intro title, and moves a camera that
 * follows the ball. Update sets _cameraPosition from the ball's position and clamps it to a fixed
 * range. Draw subtracts that camera offset from every world position, so the pitch, the stands and
 * anything else drawn with getCameraPositionX/Y stay aligned. The pitch is one texture drawn
 * twice, with the second copy mirrored. The stands are built from tiles cut out of one atlas
 * texture. The game state read on each call decides which parts appear and whether the pitch is
 * dimmed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SoccerRush
{
    public class Field : DrawableGameComponent
    {
        private SoccerRush _game;
        private Texture2D _fieldTexture;
        private Texture2D _arenaTexture;
        private Texture2D _titleTexture;
        private SpriteBatch _batch;
        /// <summary>
        /// Top-left of the view in field coordinates. It starts at (0, 0) and is changed only by
        /// Update.
        /// </summary>
        private Vector2 _cameraPosition;

        /// <summary>
        /// Adds itself to the game's components, so constructing it is all it takes for the
        /// framework to load, update and draw it in the order given by DrawOrder.
        /// </summary>
        public Field(SoccerRush game) : base(game)
        {
            _game = game;
            _game.Components.Add(this);
            this.DrawOrder = GameConstants.DRAW_FIELD;
        }

        protected override void LoadContent()
        {
            // The batch and all three textures are created here. Draw relies on LoadContent having
            // run before its first call, which the framework does.
            _batch = new SpriteBatch(_game.GraphicsDevice);
            _fieldTexture = _game.Content.Load<Texture2D>("textures\\field");
            _arenaTexture = _game.Content.Load<Texture2D>("textures\\arena");
            _titleTexture = _game.Content.Load<Texture2D>("textures\\title");
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            // The pitch and stands are drawn in these six states. Intro is handled below, and in
            // any other state this component draws nothing.
            if (_game.getGameState().getState() == GameState.State.GamePlay || _game.getGameState().getState() == GameState.State.OutOfPlay ||
                _game.getGameState().getState() == GameState.State.Timeout || _game.getGameState().getState() == GameState.State.TeamSelect ||
                _game.getGameState().getState() == GameState.State.GameOver ||
                _game.getGameState().getState() == GameState.State.Credits)
            {
                // Deferred mode draws sprites in the order they are submitted, so each later call
                // lands on top. The order is pitch, stand rows and columns, corners, the top band,
                // then the 192-wide pieces over that band. NonPremultiplied blending is what lets
                // the alpha in fieldColor fade the pitch.
                _batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                Rectangle destinationRectangle = new Rectangle();

                Color fieldColor = Color.White;
                if (_game.getGameState().getState() == GameState.State.Timeout ||
                    _game.getGameState().getState() == GameState.State.TeamSelect ||
                    _game.getGameState().getState() == GameState.State.GameOver ||
                    _game.getGameState().getState() == GameState.State.Credits)
                {
                    // Alpha 128 of 255 makes the pitch about half transparent in these states. The
                    // stands below keep Color.White and stay opaque.
                    fieldColor = new Color(255, 255, 255, 128);
                }
                
                // Every world position is offset by the negated camera. The cast applies before
                // the negation, so a camera X of 602.7 gives -602, truncated toward zero the same
                // way getCameraPositionX truncates.
                destinationRectangle.X = (int)_cameraPosition.X * -1;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1;
                destinationRectangle.Width = 1152;
                destinationRectangle.Height = GameConstants.FIELD_HEIGHT;

                // Each pitch copy is 1152 pixels wide. The second copy starts 1152 to the right
                // and is mirrored, so together they span 2304 pixels from the camera origin.
                _batch.Draw(_fieldTexture, destinationRectangle, fieldColor);

                destinationRectangle.X = (int)_cameraPosition.X * -1 + 1152;
                _batch.Draw(_fieldTexture, destinationRectangle, null, fieldColor, 0.0f, new Vector2(0.0f), SpriteEffects.FlipHorizontally, 0.0f);

                // From here on both rectangles are reused for every tile. Rectangle is a struct
                // passed to Draw by value, so changing it after a call leaves queued sprites
                // alone. The 64-by-64 size set here stays in force until the top-band block
                // changes it.
                Rectangle sourceRectangle = new Rectangle();
                sourceRectangle.Height = 64;
                sourceRectangle.Width = 64;
                destinationRectangle.Width = 64;
                destinationRectangle.Height = 64;

                // Top stand: 38 tiles, from i = 0 at 64 left of the pitch to i = 37 at +2304, with
                // the outer row 256 above the pitch. The inner row, 192 above, covers only i =
                // 1..36 and leaves its end cells to the corner pieces drawn later.
                for (int i = 0; i < 38; ++i)
                {
                    sourceRectangle.X = 128;
                    sourceRectangle.Y = 0;
                    destinationRectangle.X = (int)_cameraPosition.X * -1 - 64 + i * 64;
                    destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 256;
                    _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);

                    if (i > 0 && i < 37)
                    {
                        sourceRectangle.X = 128;
                        sourceRectangle.Y = 64;
                        destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 192;
                        _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                    }
                }
                // Bottom stand: 37 tiles from -64 to +2240. The outer row starts 32 below the
                // pitch's lower edge (FIELD_HEIGHT + 64 - 32). The inner row starts 32 above that
                // edge, so it overlaps the pitch by 32 pixels, and it skips i = 0.
                for (int i = 0; i < 37; ++i)
                {
                    sourceRectangle.X = 128;
                    sourceRectangle.Y = 320;
                    destinationRectangle.X = (int)_cameraPosition.X * -1 - 64 + i * 64;
                    destinationRectangle.Y = (int)_cameraPosition.Y * -1 + GameConstants.FIELD_HEIGHT + 64 - 32;
                    _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);

                    if (i > 0)
                    {
                        sourceRectangle.X = 128;
                        sourceRectangle.Y = 256;
                        destinationRectangle.Y = (int)_cameraPosition.Y * -1 + GameConstants.FIELD_HEIGHT - 32;
                        _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                    }
                }
                // Left stand: 24 tiles running down from 192 above the pitch (i = 0) to 1280 below
                // its top (i = 23). The outer column is 128 left of the pitch. The inner column,
                // 64 left, omits the first and last rows.
                for (int i = 0; i < 24; ++i)
                {
                    sourceRectangle.X = 0;
                    sourceRectangle.Y = 128;
                    destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 192 + i * 64;
                    destinationRectangle.X = (int)_cameraPosition.X * -1 - 128;
                    _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);

                    if (i > 0 && i < 23)
                    {
                        sourceRectangle.X = 64;
                        sourceRectangle.Y = 128;
                        destinationRectangle.X = (int)_cameraPosition.X * -1 - 64;
                        _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                    }

                }
                // The right stand mirrors the left with FlipHorizontally and is placed from
                // GameConstants.FIELD_WIDTH: the outer column at FIELD_WIDTH + 64 and the inner
                // column at FIELD_WIDTH.
                for (int i = 0; i < 24; ++i)
                {
                    sourceRectangle.X = 0;
                    sourceRectangle.Y = 128;
                    destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 192 + i * 64;
                    destinationRectangle.X = (int)_cameraPosition.X * -1 + GameConstants.FIELD_WIDTH + 64;
                    _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.FlipHorizontally, 0.0f);

                    if (i > 0 && i < 23)
                    {
                        sourceRectangle.X = 64;
                        sourceRectangle.Y = 128;
                        destinationRectangle.X = (int)_cameraPosition.X * -1 + GameConstants.FIELD_WIDTH;
                        _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.FlipHorizontally, 0.0f);
                    }

                }
                // Top-left corner: one inner cell at (-64, -192) and two outer cells at (-128,
                // -256) and (-128, -192), filling the cells the loops skipped.
                sourceRectangle.X = 64;
                sourceRectangle.Y = 64;
                destinationRectangle.X = (int)_cameraPosition.X * -1 - 64;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 192;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                sourceRectangle.X = 0;
                sourceRectangle.Y = 0;
                destinationRectangle.X = (int)_cameraPosition.X * -1 - 128;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 256;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                sourceRectangle.X = 0;
                sourceRectangle.Y = 64;
                destinationRectangle.X = (int)_cameraPosition.X * -1 - 128;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 192;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);

                // Bottom-left corner: three tiles along the lower edge, at the same heights as the
                // bottom stand rows.
                sourceRectangle.X = 64;
                sourceRectangle.Y = 256;
                destinationRectangle.X = (int)_cameraPosition.X * -1 - 64;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 + GameConstants.FIELD_HEIGHT - 64 + 32;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                sourceRectangle.X = 64;
                sourceRectangle.Y = 320;
                destinationRectangle.X = (int)_cameraPosition.X * -1 - 64;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1  + GameConstants.FIELD_HEIGHT + 32;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                sourceRectangle.X = 0;
                sourceRectangle.Y = 320;
                destinationRectangle.X = (int)_cameraPosition.X * -1 - 128;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 + GameConstants.FIELD_HEIGHT + 32;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);

                // Bottom-right corner: the same atlas tiles as bottom-left, mirrored and
                // positioned from FIELD_WIDTH.
                sourceRectangle.X = 64;
                sourceRectangle.Y = 256;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + GameConstants.FIELD_WIDTH;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 + GameConstants.FIELD_HEIGHT - 64 + 32;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.FlipHorizontally, 0.0f);

                sourceRectangle.X = 64;
                sourceRectangle.Y = 320;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + GameConstants.FIELD_WIDTH;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 + GameConstants.FIELD_HEIGHT + 32;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.FlipHorizontally, 0.0f);
                sourceRectangle.X = 0;
                sourceRectangle.Y = 320;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + GameConstants.FIELD_WIDTH + 64;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 + GameConstants.FIELD_HEIGHT + 32;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.FlipHorizontally, 0.0f);

                // Top-right corner, mirrored from the top-left and positioned from FIELD_WIDTH.
                sourceRectangle.X = 64;
                sourceRectangle.Y = 64;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + GameConstants.FIELD_WIDTH;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 192;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.FlipHorizontally, 0.0f);
                sourceRectangle.X = 0;
                sourceRectangle.Y = 0;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + GameConstants.FIELD_WIDTH + 64;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 256;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.FlipHorizontally, 0.0f);
                sourceRectangle.X = 0;
                sourceRectangle.Y = 64;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + GameConstants.FIELD_WIDTH + 64;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 192;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.FlipHorizontally, 0.0f);

                // Band along the top edge: 36 tiles of 64 by 128 from the camera origin to +2304,
                // lying between 128 above the pitch and its top edge. The new Height also carries
                // into the next block.
                sourceRectangle.Height = 128;
                destinationRectangle.Height = 128;
                sourceRectangle.X = 448;
                sourceRectangle.Y = 0;
                destinationRectangle.Y = (int)_cameraPosition.Y * -1 - 128;
                for (int i = 0; i < 36; ++i)
                {
                    destinationRectangle.X = (int)_cameraPosition.X * -1 + i * 64;
                    _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                }

                // Five 192-by-128 atlas pieces laid over the band at 384-pixel steps (320, 704,
                // 1088, 1472, 1856). They keep the Y and Height set above, and because they are
                // drawn after the band tiles they cover them.
                sourceRectangle.Width = 192;
                destinationRectangle.Width = 192;
                sourceRectangle.X = 256;
                sourceRectangle.Y = 0;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + 320;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                sourceRectangle.X = 256;
                sourceRectangle.Y = 256;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + 704;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);

                sourceRectangle.X = 256;
                sourceRectangle.Y = 128;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + 1088;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);

                sourceRectangle.X = 448;
                sourceRectangle.Y = 256;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + 1472;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);
                sourceRectangle.X = 448;
                sourceRectangle.Y = 128;
                destinationRectangle.X = (int)_cameraPosition.X * -1 + 1856;
                _batch.Draw(_arenaTexture, destinationRectangle, sourceRectangle, Color.White, 0.0f, new Vector2(), SpriteEffects.None, 0.0f);

                // The pitch and stands go through one Begin/End pair. Without End the batched
                // sprites are never sent to the device.
                _batch.End();
            }

            // The title is drawn on the intro alone, in a batch of its own, with no pitch behind it.
            if (_game.getGameState().getState() == GameState.State.Intro)
            {
                _batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                // The title uses fixed screen coordinates and ignores the camera.
                Rectangle destinationRectangle = new Rectangle(130, 100, 576, 112);
                _batch.Draw(_titleTexture, destinationRectangle, Color.White);
                _batch.End();
            }
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime)
        {
            // The camera tracks the ball only in these four states. TeamSelect and Credits still
            // draw the pitch, with the camera frozen at its last position, or at (0, 0) if it
            // never moved.
            if (_game.getGameState().getState() == GameState.State.GamePlay || _game.getGameState().getState() == GameState.State.OutOfPlay ||
                _game.getGameState().getState() == GameState.State.Timeout || _game.getGameState().getState() == GameState.State.GameOver)
            {
                // The camera trails the ball by a fixed offset: X = ball X - 398 and Y = ball Y -
                // 298. A ball at (1000, 500) gives a camera at (602, 202).
                _cameraPosition.X = _game.getBall().getGamePositionVector().X - 400.0f + 2;
                _cameraPosition.Y = _game.getBall().getGamePositionVector().Y - 300.0f + 2;

                // The clamps keep X in -128..1632 and Y in -224..776. A ball at (100, 50) gives
                // (-298, -248), clamped to (-128, -224). A ball at (2200, 1200) gives (1802, 902),
                // clamped to (1632, 776).
                if (_cameraPosition.X < -128.0f)
                {
                    _cameraPosition.X = -128.0f;
                }
                if (_cameraPosition.Y < -224.0f)
                {
                    _cameraPosition.Y = -224.0f;
                }
                if (_cameraPosition.X > 1632.0f)
                {
                    _cameraPosition.X = 1632.0f;
                }
                if (_cameraPosition.Y > 776.0f)
                {
                    _cameraPosition.Y = 776.0f;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Truncates toward zero exactly as Draw does, so anything drawn with this offset lines up
        /// with the pitch to the pixel.
        /// </summary>
        public int getCameraPositionX()
        {
            return (int)_cameraPosition.X;
        }

        public int getCameraPositionY()
        {
            return (int)_cameraPosition.Y;
        }
    }
}
