/*
 * Owns the twelve match players. createPlayers builds both five-player sides plus two goalies from
 * the team ids set earlier. Update advances each player by the frame's milliseconds and then
 * re-sorts the array by on-field Y, and Draw walks that sorted array back to front so players
 * lower on the field overlap those above them. Sleeping players get two dream overlays from a
 * second texture, which is also handed out through getDreamsTexture, and the two goal nets are
 * drawn last over everyone.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SoccerRush
{
    public class PlayerManager : DrawableGameComponent
    {
        SoccerRush _game;
        Texture2D _playersTexture;
        Texture2D _dreamsTexture;
        Texture2D _netTexture;
        PlayerComparator _comparator;
        SpriteBatch _batch;
                
        Player[] _players;
        /// <summary>
        /// Team ids stay -1 until setHumanTeam and setCPUTeam run; createPlayers reads them once,
        /// so those setters must be called first or every player is created with team -1.
        /// </summary>
        int _humanTeam = -1;
        int _cpuTeam = -1;

        public PlayerManager(SoccerRush game)
            : base(game)
        {
            _game = game;
            // Registering itself means the game calls LoadContent, Update and Draw for this
            // manager, and the DrawOrder set next places it among the other drawable components.
            _game.Components.Add(this);
            DrawOrder = GameConstants.DRAW_PLAYERS;
            _comparator = new PlayerComparator();
        }

        public void createPlayers()
        {
            // _players is assigned only here, so Update and Draw in the match states need
            // createPlayers to have run first; every slot is filled, which the sort in Update
            // needs because the comparator rejects null.
            _players = new Player[12];

            GameConstants.HUMAN_TEAM = _humanTeam;                      // update this value from GameConstants for the AI

            // Slots 0 to 4 and 11 are the human team on the left side, slots 5 to 10 the CPU team
            // on the right; the numbers are world coordinates, e.g. the left goalie at x 126
            // stands just past the left net, which spans x 0 to 128.
            _players[0]  = new Player(894, 382, _humanTeam, Player.PlayerType.ForwardTop, GameConstants.SIDE_LEFT, this);
            _players[1]  = new Player(894, 640, _humanTeam, Player.PlayerType.ForwardMid, GameConstants.SIDE_LEFT, this);
            _players[2]  = new Player(894, 892, _humanTeam, Player.PlayerType.ForwardBot, GameConstants.SIDE_LEFT, this);
            _players[3]  = new Player(448, 444, _humanTeam, Player.PlayerType.DefenceTop, GameConstants.SIDE_LEFT, this);
            _players[4]  = new Player(448, 828, _humanTeam, Player.PlayerType.DefenceBot, GameConstants.SIDE_LEFT, this);
            _players[5]  = new Player(1300, 300, _cpuTeam, Player.PlayerType.ForwardTop, GameConstants.SIDE_RIGHT, this);
            _players[6]  = new Player(1300, 500, _cpuTeam, Player.PlayerType.ForwardMid, GameConstants.SIDE_RIGHT, this);
            _players[7]  = new Player(1300, 700, _cpuTeam, Player.PlayerType.ForwardBot, GameConstants.SIDE_RIGHT, this);
            _players[8]  = new Player(1700, 400, _cpuTeam, Player.PlayerType.DefenceTop, GameConstants.SIDE_RIGHT, this);
            _players[9]  = new Player(1700, 600, _cpuTeam, Player.PlayerType.DefenceBot, GameConstants.SIDE_RIGHT, this);
            _players[10] = new Player(2048, 640, _cpuTeam, Player.PlayerType.Goalie, GameConstants.SIDE_RIGHT, this);
            _players[11] = new Player(126, 640, _humanTeam, Player.PlayerType.Goalie, GameConstants.SIDE_LEFT, this);

            // The human starts in control of the middle forward in slot 1; this is before any
            // sort, so slot 1 holds that player only until the first Update.
            _players[1].setPlayerControlled(true);
        }

        protected override void LoadContent()
        {
            _batch = new SpriteBatch(_game.GraphicsDevice);
            _playersTexture = _game.Content.Load<Texture2D>(@"textures\players");
            _dreamsTexture = _game.Content.Load<Texture2D>(@"textures\dreams");
            _netTexture = _game.Content.Load<Texture2D>(@"textures\net");
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            if (_game.getGameState().getState() == GameState.State.GamePlay ||
                _game.getGameState().getState() == GameState.State.OutOfPlay ||
                _game.getGameState().getState() == GameState.State.GameOver ||
                _game.getGameState().getState() == GameState.State.Credits)
            {
                _batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                // Update leaves the array sorted by descending Y, so walking from the last slot
                // draws the highest players first and the lowest last; in Deferred mode later
                // draws land on top.
                for (int i = _players.Length - 1; i >= 0; i--)
                {
                    if (_players[i] != null)
                    {
                        // fade the players for the GameOver and Credits states
                        Color spriteColor = Color.White;
                        if (_game.getGameState().getState() == GameState.State.GameOver ||
                            _game.getGameState().getState() == GameState.State.Credits)
                        {
                            // Alpha 128 of 255 gives about half opacity under the NonPremultiplied
                            // blend set at Begin.
                            spriteColor = new Color(255, 255, 255, 128);
                        }

                        _batch.Draw(_playersTexture,
                                    _players[i].getDestRect(),
                                    _players[i].getSourceRect(),
                                    spriteColor,
                                    0.0f,
                                    new Vector2(0, 0),
                                    _players[i].getSpriteEffect(),
                                    0.0f);

                        if (_players[i].getState() == Player.PlayerState.Sleeping)
                        {
                            // The column is the sleep animation frame times 64 and row 0 holds the
                            // white zzz; it is flipped with the player so the bubble follows their
                            // facing.
                            _batch.Draw(_dreamsTexture,
                                        _players[i].getDestRect(),
                                        new Rectangle(_players[i].getSleepAnimation() * 64, 0, 64, 64),      // white zzz
                                        spriteColor,
                                        0.0f,
                                        new Vector2(0, 0),
                                        _players[i].getSpriteEffect(),
                                        0.0f);

                            // The second layer takes its row from the player's dream index and is
                            // never flipped, so the dream picture reads the same whichever way the
                            // player faces.
                            _batch.Draw(_dreamsTexture,
                                        _players[i].getDestRect(),
                                        new Rectangle(_players[i].getSleepAnimation() * 64, _players[i].getDream() * 64, 64, 64),      // randomized:  zzz, poop, player, ball
                                        spriteColor,
                                        0.0f,
                                        new Vector2(0, 0),
                                        SpriteEffects.None,
                                        0.0f);
                        }
                    }
                }
                // Nets go into the same batch after every player, so they cover anyone standing in
                // a goal.
                drawNets(_batch);
                _batch.End();
            }
            base.Draw(gameTime);
        }

        // using data from the current frame, update the game state
        public override void Update(GameTime gameTime)
        {
            // Credits is not in this list though Draw handles it, so during the credits the
            // players are still drawn but no longer move.
            if (_game.getGameState().getState() == GameState.State.GamePlay ||
                _game.getGameState().getState() == GameState.State.OutOfPlay ||
                _game.getGameState().getState() == GameState.State.GameOver)
            {

                // Milliseconds is only the millisecond part of the TimeSpan, 0 to 999, passed to
                // each player as a float.
                float elapsed = gameTime.ElapsedGameTime.Milliseconds;

                for (int i = _players.Length - 1; i >= 0; i--)
                {
                    if (_players[i] != null)
                    {
                        _players[i].Update(elapsed);
                    }
                }

                // Sorting after the moves keeps the next Draw in step with this frame's positions.
                Array.Sort(_players, _comparator);

                base.Update(gameTime);
            }
        }

        public SoccerRush getGame()
        {
            return _game;
        }

        public Player[] getPlayers()
        {
            // Returns the live array, not a copy; its order changes on every Update sort, so a
            // slot index does not stay tied to one player.
            return _players;
        }

        public Texture2D getDreamsTexture() { return _dreamsTexture; }

        private void drawNets(SpriteBatch batch)
        {
            // draw nets
            Rectangle netRect = new Rectangle();
            // Subtracting the camera offset turns world coordinates into screen ones; the left net
            // covers world x 0 to 128 and y 512 to 768.
            netRect.X = -_game.getField().getCameraPositionX();
            netRect.Y = 512 - _game.getField().getCameraPositionY();
            netRect.Width = 128;
            netRect.Height = 256;
            batch.Draw(_netTexture, netRect, null, Color.White, 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.0f);

            // The right net starts at world x 2176, so it spans 2176 to 2304, and is mirrored to
            // open toward the left.
            netRect.X = 2176 - _game.getField().getCameraPositionX();
            netRect.Y = 512 - _game.getField().getCameraPositionY();
            batch.Draw(_netTexture, netRect, null, Color.White, 0.0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0.0f);
        }
        public void setHumanTeam(int team)
        {
            // Takes effect only for players created by a later createPlayers call.
            _humanTeam = team;
        }
        public void setCPUTeam(int team)
        {
            _cpuTeam = team;
        }
        public int getHumanTeam()
        {
            return _humanTeam;
        }
        public int getCPUTeam()
        {
            return _cpuTeam;
        }
    }

    /// <summary>
    /// Orders players by descending game Y: when x is above y it returns 1, placing x after y.
    /// Equal Y returns 0, and Array.Sort is not stable, so two players on the same row may swap
    /// draw order between frames.
    /// </summary>
    internal class PlayerComparator : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is Player)
            {
                Player a = (Player)x;
                if (y is Player)
                {
                    Player b = (Player)y;
                    if (a.getGamePositionY() < b.getGamePositionY())
                        return 1;
                    else if (a.getGamePositionY() > b.getGamePositionY())
                        return -1;
                    else
                        return 0;
                }
            }
            // Reached for any argument that is not a Player, null included.
            throw new ArgumentException("Argument is not a Player!");
        }
    }
}
