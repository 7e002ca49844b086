/*
 * Draws the indicator for the human-controlled player during GamePlay and OutOfPlay. A translucent
 * marker goes under the player, and when that player is off screen an arrow is placed at the
 * nearest screen edge and rotated toward them. Both images come from one texture loaded in
 * LoadContent: the arrow from the source cell at x 64 and the marker from the cell at x 0. Only
 * the first controlled player found, scanning from the last index, gets icons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SoccerRush
{
    public class IconManager : DrawableGameComponent
    {
        private Texture2D _iconsTexture;
        private SpriteBatch _batch;
        private SoccerRush _game;

        public IconManager(SoccerRush game) : base(game)
        {
            _game = game;
            game.Components.Add(this);
            // Components draw in ascending DrawOrder, so DRAW_ICONS sets where these icons fall
            // relative to the other drawable components.
            base.DrawOrder = GameConstants.DRAW_ICONS;
        }

        public override void Draw(GameTime gameTime)
        {
            if(_game.getGameState().getState() == GameState.State.GamePlay || _game.getGameState().getState() == GameState.State.OutOfPlay)
            {
                // NonPremultiplied blending takes the marker colour's alpha of 100 as straight
                // alpha, drawing it at about 39% opacity (100/255).
                _batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                Player[] players = _game.getPlayerManager().getPlayers();

                // Begin and End bracket the whole loop. The break below only leaves the loop, so
                // End always follows Begin, even when no player is controlled.
                for(int i = players.Length-1; i >= 0; i--){
                    if(players[i] != null && players[i].getPlayerControlled())
                    {
                        // Off-screen tests shift the draw position by 32 and compare it against 0
                        // and the RESOLUTION constants. The four corner cases come first, so a
                        // player past two edges gets a diagonal arrow; the four single edges
                        // follow. A player on screen matches none of them and gets only the
                        // marker.
                        if(players[i].getDrawPositionY() + 32 > GameConstants.RESOLUTION_Y && players[i].getDrawPositionX() + 32 > GameConstants.RESOLUTION_X)
                        {
                            // Arrows use origin (32, 32), the centre of the 64-pixel source cell,
                            // so the destination X and Y place the arrow's centre and rotation
                            // turns it about that point. Rotations run clockwise: 0 for the top
                            // edge, 90 right, 180 bottom and 270 left, with 45, 135, 225 and 315
                            // for the top-right, bottom-right, bottom-left and top-left corners.
                            _batch.Draw(
                                _iconsTexture,
                                new Rectangle((int)MathHelper.Clamp(players[i].getDrawPositionX() + 32, 16, 784), 584, 64, 64),
                                new Rectangle(64, 0, 64, 64),
                                Color.White,
                                MathHelper.ToRadians(135),
                                new Vector2(32),
                                SpriteEffects.None,
                                0f
                            );
                        }
                        else if (players[i].getDrawPositionY() + 32 > GameConstants.RESOLUTION_Y && players[i].getDrawPositionX() + 32 < 0)
                        {
                            _batch.Draw(
                                _iconsTexture,
                                new Rectangle((int)MathHelper.Clamp(players[i].getDrawPositionX() + 32, 16, 784), 584, 64, 64),
                                new Rectangle(64, 0, 64, 64),
                                Color.White,
                                MathHelper.ToRadians(225),
                                new Vector2(32),
                                SpriteEffects.None,
                                0f
                            );
                        }
                        else if (players[i].getDrawPositionY() + 32 < 0 && players[i].getDrawPositionX() + 32 < 0)
                        {
                            _batch.Draw(
                                _iconsTexture,
                                new Rectangle((int)MathHelper.Clamp(players[i].getDrawPositionX() + 16, 16, 784), (int)MathHelper.Clamp(players[i].getDrawPositionY() + 32, 16, 584), 64, 64),
                                new Rectangle(64, 0, 64, 64),
                                Color.White,
                                MathHelper.ToRadians(315),
                                new Vector2(32),
                                SpriteEffects.None,
                                0f
                            );
                        }
                        else if (players[i].getDrawPositionY() + 32 < 0 && players[i].getDrawPositionX() + 32 > GameConstants.RESOLUTION_X)
                        {
                            _batch.Draw(
                                _iconsTexture,
                                new Rectangle((int)MathHelper.Clamp(players[i].getDrawPositionX() + 32, 16, 784), (int)MathHelper.Clamp(players[i].getDrawPositionY() + 32, 16, 584), 64, 64),
                                new Rectangle(64, 0, 64, 64),
                                Color.White,
                                MathHelper.ToRadians(45),
                                new Vector2(32),
                                SpriteEffects.None,
                                0f
                            );
                        }
                        else if (players[i].getDrawPositionX() + 32 < 0)
                        {
                            _batch.Draw(
                                _iconsTexture,
                                new Rectangle(16, (int)MathHelper.Clamp(players[i].getDrawPositionY() + 32, 16, 584), 64, 64),
                                new Rectangle(64, 0, 64, 64),
                                Color.White,
                                MathHelper.ToRadians(270),
                                new Vector2(32),
                                SpriteEffects.None,
                                0f
                            );
                        }
                        else if (players[i].getDrawPositionX() + 32 > GameConstants.RESOLUTION_X)
                        {
                            _batch.Draw(
                                _iconsTexture,
                                new Rectangle(784, (int)MathHelper.Clamp(players[i].getDrawPositionY() + 32, 16, 584), 64, 64),
                                new Rectangle(64, 0, 64, 64),
                                Color.White,
                                MathHelper.ToRadians(90),
                                new Vector2(32),
                                SpriteEffects.None,
                                0f
                            );
                        }
                        else if (players[i].getDrawPositionY() + 32 < 0)
                        {
                            // The clamps keep the arrow centre between 16 and 784 across and
                            // between 16 and 584 down. For example, a draw Y of -100 gives -68 <
                            // 0, so this branch draws at (clamp(X + 32), 16); an X + 32 of 5 is
                            // raised to 16.
                            _batch.Draw(
                                _iconsTexture,
                                new Rectangle((int)MathHelper.Clamp(players[i].getDrawPositionX() + 32, 16, 784), 16, 64, 64),
                                new Rectangle(64, 0, 64, 64),
                                Color.White,
                                0f,
                                new Vector2(32),
                                SpriteEffects.None,
                                0f
                            );
                        }
                        
                        else if (players[i].getDrawPositionY() + 32 > GameConstants.RESOLUTION_Y)
                        {
                            _batch.Draw(
                                _iconsTexture,
                                new Rectangle((int)MathHelper.Clamp(players[i].getDrawPositionX() + 32, 16, 784), 584, 64, 64),
                                new Rectangle(64, 0, 64, 64),
                                Color.White,
                                MathHelper.ToRadians(180),
                                new Vector2(32),
                                SpriteEffects.None,
                                0f
                            );
                        }

                        // The marker is drawn whether or not the player is on screen, 12 below
                        // their draw position. It is anchored at its top-left corner since no
                        // origin is given.
                        _batch.Draw(
                            _iconsTexture,
                            new Rectangle(players[i].getDrawPositionX(), players[i].getDrawPositionY() + 12, 64, 64),
                            new Rectangle(0, 0, 64, 64),
                            new Color(255, 255, 255, 100)
                        );

                        base.Draw(gameTime);

                        // Stopping after one player means base.Draw runs at most once per frame,
                        // and not at all when no player is controlled.
                        break;
                    }
                }

                _batch.End();
            }
        
            
        }

        protected override void LoadContent()
        {
            // Draw uses _batch and _iconsTexture, so it depends on this method.
            // DrawableGameComponent calls LoadContent during initialisation, before drawing
            // starts.
            _batch = new SpriteBatch(_game.GraphicsDevice);

            _iconsTexture = _game.Content.Load<Texture2D>("textures\\icons");

            base.LoadContent();
        }
    }
}
