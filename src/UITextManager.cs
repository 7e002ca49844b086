/*
 * Draws all on-screen text and flag graphics as a drawable component that adds itself to the game
 * when constructed. Each Draw call opens one sprite batch and advances a shared alpha pulse. It
 * then picks its content from the current game state: the intro prompt, the team-select flags and
 * prompts, the match clock and scores, the kickoff countdown, the result screen or the scrolling
 * credits. Scores, teams and times are read fresh from the game's state, player manager and match
 * timer every frame. LoadContent must run before Draw, because Draw uses the batch, font and flag
 * texture it creates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SoccerRush
{
    public class UITextManager : DrawableGameComponent
    {
        /// <summary>
        /// Supplies the content manager and the state, player manager and match timer that Draw
        /// queries every frame.
        /// </summary>
        SoccerRush _game;
        SpriteFont _font;
        SpriteBatch _spriteBatch;
        /// <summary>
        /// Sprite sheet with two columns. The column at X 256 holds the Tigerites, Amazons,
        /// Beckhamists and Afrotopians flags at Y 0, 128, 256 and 384. The column at X 0 holds the
        /// human selection overlay at Y 0 and the opponent overlay at Y 128.
        /// </summary>
        Texture2D _flagsTexture;
        /// <summary>
        /// Read and written only through getSelectState and setSelectState; Draw never looks at it.
        /// </summary>
        int _teamSelectStep = 0;
        /// <summary>
        /// Direction of the alpha pulse; it starts true, so the pulse first fades down from full
        /// opacity.
        /// </summary>
        bool _alphaDecreasing = true;
        /// <summary>
        /// Alpha for the pulsing prompt colors, bounced between 50 and 255 by Draw.
        /// </summary>
        int _alpha = 255;
        /// <summary>
        /// Top of the credits text in pixels. It starts at 600, below the prompts, and Draw moves
        /// it up until it reaches -200.
        /// </summary>
        int _creditsPosY = 600;

        public UITextManager(SoccerRush game)
            : base(game)
        {
            // Because the component registers itself here, callers must not add it to Components a
            // second time.
            game.Components.Add(this);

            // DrawOrder sets this component's place among the game's drawable components, which
            // draw in ascending order.
            DrawOrder = GameConstants.DRAW_UITEXT;

            this._game = game;
        }

        protected override void LoadContent()
        {
            // The batch is tied to the graphics device, so it cannot be created in the
            // constructor, where the device may not be ready yet.
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            _font = _game.Content.Load<SpriteFont>("textures\\font");
            _flagsTexture = _game.Content.Load<Texture2D>("textures\\teamselect");

            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            // The pulse below advances once per Draw call, so its speed follows the frame rate
            // rather than elapsed time.
            // Point sampling keeps the scaled-up font and flags blocky instead of blurred; it is
            // passed to Begin because a deferred batch applies its own sampler state at End.
            _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null);
            
            // The alpha moves 5 per frame. From 255 it takes 41 frames to reach 50 ((255 - 50) /
            // 5), then 41 frames to climb back, so one fade cycle lasts 82 drawn frames. Both
            // limits are hit exactly, so the value never leaves the 50 to 255 byte range.
            if (!_alphaDecreasing)
            {
                _alpha += 5;
                if (_alpha >= 255) _alphaDecreasing = true;
            }
            else
            {
                _alpha -= 5;
                if (_alpha <= 50) _alphaDecreasing = false;
            }
            // Only prompts use these pulsing colors. The flags, labels and scores use fixed opaque
            // colors, so they do not fade.
            Color white = new Color(255, 255, 255, _alpha);
            Color black = new Color(0, 0, 0, _alpha);
            

            // Each frame runs at most one of these state branches. A state that matches none of
            // them still opens and closes the batch but draws nothing.
            if (_game.getGameState().getState() == GameState.State.Intro)
            {
                _spriteBatch.DrawString(_font, "Press Z to get started!", new Vector2(250, 400), white, 0, new Vector2(0, 0), 3f, SpriteEffects.None, 0);
            }
            else if (_game.getGameState().getState() == GameState.State.TeamSelect)
            {
                // The prompts follow the selection order: the player's own country first, then the
                // opponent's, then the start prompt. Once the game is flagged to start, no prompt
                // is drawn, but the flags stay visible.
                if (!_game.getGameState().isHumanCountrySelected())
                {
                    _spriteBatch.DrawString(_font, "Select your country!", new Vector2(170, 100), white, 0, 
                        new Vector2(0, 0), 5f, SpriteEffects.None, 0);
                }
                else if (!_game.getGameState().isCPUCountrySelected())
                {
                    _spriteBatch.DrawString(_font, "Select your opponent's country!", new Vector2(30, 100), white, 0,
                        new Vector2(0, 0), 5f, SpriteEffects.None, 0);
                }
                else if (!_game.getGameState().getStartGame())
                {
                    _spriteBatch.DrawString(_font, "Press Z to start!", new Vector2(210, 100), white, 0,
                        new Vector2(0, 0), 5f, SpriteEffects.None, 0);
                }

                // All four flags come from the X 256 column, and only source.Y changes between
                // draws. The screen rectangles come from GameConstants, and the same constants
                // position the selection overlays below.
                Rectangle source = new Rectangle(256, 0, 256, 128);
                Rectangle frame = GameConstants.FLAG_TIGERITES;
                _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                _spriteBatch.DrawString(_font, "The Tigerites", new Vector2(210, 180), Color.White, 0,
                        new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                frame = GameConstants.FLAG_AMAZONS;
                source.Y = 128;
                _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                _spriteBatch.DrawString(_font, "The Amazonian Queens", new Vector2(465, 180), Color.White, 0,
                        new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                frame = GameConstants.FLAG_BECKHAMISTS;
                source.Y = 256;
                _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                _spriteBatch.DrawString(_font, "The Beckhamists", new Vector2(200, 490), Color.White, 0,
                        new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                frame = GameConstants.FLAG_AFROTOPIANS;
                source.Y = 384;
                _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                _spriteBatch.DrawString(_font, "The Afrotopians", new Vector2(485, 490), Color.White, 0,
                        new Vector2(0, 0), 2f, SpriteEffects.None, 0);

                //selection rectangles
                if (_game.getPlayerManager().getHumanTeam() != -1)
                {
                    // -1 means the human has not picked a team yet. The overlay is drawn after the
                    // flags, so it lands on top of the chosen flag. A team value outside the four
                    // cases draws no overlay.
                    source = new Rectangle(0, 0, 256, 128);
                    switch (_game.getPlayerManager().getHumanTeam())
                    {
                        case GameConstants.TEAM_AFRO:
                            _spriteBatch.Draw(_flagsTexture, GameConstants.FLAG_AFROTOPIANS, source, Color.White);
                            break;
                        case GameConstants.TEAM_AMAZONS:
                            _spriteBatch.Draw(_flagsTexture, GameConstants.FLAG_AMAZONS, source, Color.White);
                            break;
                        case GameConstants.TEAM_BECKHAMISTS:
                            _spriteBatch.Draw(_flagsTexture, GameConstants.FLAG_BECKHAMISTS, source, Color.White);
                            break;
                        case GameConstants.TEAM_TIGERITES:
                            _spriteBatch.Draw(_flagsTexture, GameConstants.FLAG_TIGERITES, source, Color.White);
                            break;
                    }
                    
                }
                if (_game.getPlayerManager().getCPUTeam() != -1)
                {
                    // The opponent overlay uses the row at Y 128. If both sides picked the same
                    // team, both overlays are drawn on that flag, with the opponent's on top.
                    source = new Rectangle(0, 128, 256, 128);
                    switch (_game.getPlayerManager().getCPUTeam())
                    {
                        case GameConstants.TEAM_AFRO:
                            _spriteBatch.Draw(_flagsTexture, GameConstants.FLAG_AFROTOPIANS, source, Color.White);
                            break;
                        case GameConstants.TEAM_AMAZONS:
                            _spriteBatch.Draw(_flagsTexture, GameConstants.FLAG_AMAZONS, source, Color.White);
                            break;
                        case GameConstants.TEAM_BECKHAMISTS:
                            _spriteBatch.Draw(_flagsTexture, GameConstants.FLAG_BECKHAMISTS, source, Color.White);
                            break;
                        case GameConstants.TEAM_TIGERITES:
                            _spriteBatch.Draw(_flagsTexture, GameConstants.FLAG_TIGERITES, source, Color.White);
                            break;
                    }
                }
            }
            else if (_game.getGameState().getState() == GameState.State.GamePlay)
            {
                // Each HUD string is drawn twice: first in black, offset one pixel right and down,
                // then in white on top. This gives a drop shadow, and swapping the two calls would
                // hide the white text behind the shadow.
                _spriteBatch.DrawString(_font, "Time", new Vector2(737, 1), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                _spriteBatch.DrawString(_font, "Time", new Vector2(736, 0), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                _spriteBatch.DrawString(_font, _game.getMatchTime().getTimeString(), new Vector2(737, 17), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                _spriteBatch.DrawString(_font, _game.getMatchTime().getTimeString(), new Vector2(736, 16), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);

                if (_game.getPlayerManager().getHumanTeam() == GameConstants.TEAM_AFRO)
                {
                    // Clamping the score to 0 to 99 keeps the value beside the three-letter label
                    // to at most two digits, so it fits the corner. For example, a score of 120
                    // shows as 99. The human's team is paired with the left score.
                    _spriteBatch.DrawString(_font, ("FRO " + MathHelper.Clamp(_game.getGameState().getLScore(), 0, 99)), new Vector2(737, 33), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, ("FRO " + MathHelper.Clamp(_game.getGameState().getLScore(), 0, 99)), new Vector2(736, 32), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                }
                else if (_game.getPlayerManager().getHumanTeam() == GameConstants.TEAM_BECKHAMISTS)
                {
                    _spriteBatch.DrawString(_font, ("BKM " + MathHelper.Clamp(_game.getGameState().getLScore(), 0, 99)), new Vector2(737, 33), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, ("BKM " + MathHelper.Clamp(_game.getGameState().getLScore(), 0, 99)), new Vector2(736, 32), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                }
                else if (_game.getPlayerManager().getHumanTeam() == GameConstants.TEAM_AMAZONS)
                {
                    _spriteBatch.DrawString(_font, ("QUN " + MathHelper.Clamp(_game.getGameState().getLScore(), 0, 99)), new Vector2(737, 33), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, ("QUN " + MathHelper.Clamp(_game.getGameState().getLScore(), 0, 99)), new Vector2(736, 32), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                }
                else if (_game.getPlayerManager().getHumanTeam() == GameConstants.TEAM_TIGERITES)
                {
                    _spriteBatch.DrawString(_font, ("TIG " + MathHelper.Clamp(_game.getGameState().getLScore(), 0, 99)), new Vector2(737, 33), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, ("TIG " + MathHelper.Clamp(_game.getGameState().getLScore(), 0, 99)), new Vector2(736, 32), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                }

                // The opponent's line sits 16 pixels below the human's and uses the right score.
                // If neither team matches a case, its line is left out.
                if (_game.getPlayerManager().getCPUTeam() == GameConstants.TEAM_AFRO)
                {
                    _spriteBatch.DrawString(_font, ("FRO " + MathHelper.Clamp(_game.getGameState().getRScore(), 0, 99)), new Vector2(737, 49), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, ("FRO " + MathHelper.Clamp(_game.getGameState().getRScore(), 0, 99)), new Vector2(736, 48), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                }
                else if (_game.getPlayerManager().getCPUTeam() == GameConstants.TEAM_BECKHAMISTS)
                {
                    _spriteBatch.DrawString(_font, ("BKM " + MathHelper.Clamp(_game.getGameState().getRScore(), 0, 99)), new Vector2(737, 49), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, ("BKM " + MathHelper.Clamp(_game.getGameState().getRScore(), 0, 99)), new Vector2(736, 48), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                }
                else if (_game.getPlayerManager().getCPUTeam() == GameConstants.TEAM_AMAZONS)
                {
                    _spriteBatch.DrawString(_font, ("QUN " + MathHelper.Clamp(_game.getGameState().getRScore(), 0, 99)), new Vector2(737, 49), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, ("QUN " + MathHelper.Clamp(_game.getGameState().getRScore(), 0, 99)), new Vector2(736, 48), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                }
                else if (_game.getPlayerManager().getCPUTeam() == GameConstants.TEAM_TIGERITES)
                {
                    _spriteBatch.DrawString(_font, ("TIG " + MathHelper.Clamp(_game.getGameState().getRScore(), 0, 99)), new Vector2(737, 49), Color.Black, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, ("TIG " + MathHelper.Clamp(_game.getGameState().getRScore(), 0, 99)), new Vector2(736, 48), Color.White, 0, new Vector2(0, 0), 2f, SpriteEffects.None, 0);
                }

                // The banner appears only when the clock has reached zero or below and the two
                // scores are equal. Once either side scores, the condition fails and the banner
                // disappears.
                if ((_game.getMatchTime().getTime() <= 0)
                    && (_game.getGameState().getLScore() == _game.getGameState().getRScore()))
                {
                    _spriteBatch.DrawString(_font, "Sudden Death!", new Vector2(272, 0), white, 0, new Vector2(0, 0), 5f, SpriteEffects.None, 0);
                }
            }
            else if (_game.getGameState().getState() == GameState.State.OutOfPlay)
            {
                if (_game.getGameState().getStartGame())
                {
                    // The kickoff countdown string appears only after the start flag is set. It is
                    // drawn at ten times scale with a two-pixel shadow that pulses like the
                    // prompts.
                    _spriteBatch.DrawString(_font, _game.getGameState().getStartTime(), new Vector2(394, 102), black, 0, new Vector2(0, 0), 10f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, _game.getGameState().getStartTime(), new Vector2(392, 100), white, 0, new Vector2(0, 0), 10f, SpriteEffects.None, 0);
                }
            }
            else if (_game.getGameState().getState() == GameState.State.GameOver)
            {
                // Only a strictly higher left score counts as a win, so a tie at game over shows
                // the defeat message.
                if (_game.getGameState().getLScore() > _game.getGameState().getRScore())
                {
                    _spriteBatch.DrawString(_font, "You are the winner!", new Vector2(182, 102), Color.Black, 0, new Vector2(0, 0), 5f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, "You are the winner!", new Vector2(180, 100), Color.White, 0, new Vector2(0, 0), 5f, SpriteEffects.None, 0);
                }
                else
                {
                    _spriteBatch.DrawString(_font, "You've been defeated!", new Vector2(162, 102), Color.Black, 0, new Vector2(0, 0), 5f, SpriteEffects.None, 0);
                    _spriteBatch.DrawString(_font, "You've been defeated!", new Vector2(160, 100), Color.White, 0, new Vector2(0, 0), 5f, SpriteEffects.None, 0);
                }
                // The result screen reuses the flag column at X 256. The opponent's flag goes on
                // the right at X 429 and the human's on the left at X 144. Each case sets source.Y
                // itself, so the value left by the first switch cannot leak into the second.
                Rectangle source = new Rectangle(256, 0, 256, 128);
                Rectangle frame = new Rectangle(429, 200, 256, 128);
                switch (_game.getPlayerManager().getCPUTeam())
                {
                    case GameConstants.TEAM_AFRO:
                        source.Y = 384;
                        _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                        break;
                    case GameConstants.TEAM_AMAZONS:
                        source.Y = 128;
                        _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                        break;
                    case GameConstants.TEAM_BECKHAMISTS:
                        source.Y = 256;
                        _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                        break;
                    case GameConstants.TEAM_TIGERITES:
                        source.Y = 0;
                        _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                        break;
                }
                frame = new Rectangle(144, 200, 256, 128);
                switch (_game.getPlayerManager().getHumanTeam())
                {
                    case GameConstants.TEAM_AFRO:
                        source.Y = 384;
                        _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                        break;
                    case GameConstants.TEAM_AMAZONS:
                        source.Y = 128;
                        _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                        break;
                    case GameConstants.TEAM_BECKHAMISTS:
                        source.Y = 256;
                        _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                        break;
                    case GameConstants.TEAM_TIGERITES:
                        source.Y = 0;
                        _spriteBatch.Draw(_flagsTexture, frame, source, Color.White);
                        break;
                }

                // These final scores are printed unclamped, unlike the in-match HUD, so a score
                // above 99 shows in full.
                _spriteBatch.DrawString(_font, _game.getGameState().getLScore().ToString(), new Vector2(240, 340), Color.White, 0, new Vector2(0, 0), 9f, SpriteEffects.None, 0);
                _spriteBatch.DrawString(_font, _game.getGameState().getRScore().ToString(), new Vector2(540, 340), Color.White, 0, new Vector2(0, 0), 9f, SpriteEffects.None, 0);
                _spriteBatch.DrawString(_font, "Press Z to continue", new Vector2(270, 540), white, 0, new Vector2(0, 0), 3f, SpriteEffects.None, 0);
            }
            else if (_game.getGameState().getState() == GameState.State.Credits)
            {
                // The credits scroll one pixel per Draw call, so their speed follows the frame
                // rate. Starting at 600, they stop after 800 frames at -200 and stay there.
                // Nothing in this class resets the position, so a second visit to the credits
                // resumes from -200.
                if (_creditsPosY > -200)
                {
                    _creditsPosY--;
                }
                // X stays fixed at 200.
                _spriteBatch.DrawString(_font, GameConstants.CREDITS, new Vector2(200, _creditsPosY), Color.White, 0, new Vector2(0, 0), 3f, SpriteEffects.None, 0);
            }

            // End sends the queued sprites in the order they were drawn. That order is what puts
            // white text over its shadow and overlays over their flags.
            _spriteBatch.End();

            // Calls the base component's Draw after the batch has been closed.
            base.Draw(gameTime);
        }

        /// <summary>
        /// Gets the current step of team selection
        /// </summary>
        /// <returns>step</returns>
        public int getSelectState()
        {
            return this._teamSelectStep;
        }

        /// <summary>
        /// Sets the current step of team selection
        /// </summary>
        /// <param name="step"></param>
        public void setSelectState(int step)
        {
            // Stores any value without a range check.
            this._teamSelectStep = step;
        }
    }
}
