/*
 * Watches the ball each frame during GamePlay and turns zone contact into game events. Touching
 * G1_ZONE or G2_ZONE plays a sound, credits SIDE_RIGHT or SIDE_LEFT with a goal and hands off to
 * GameState.toOutOfPlay. The S and B zones instead stop the ball at a computed restart point and
 * send a matching player of the restarting side toward it. That player is kept as the designated
 * player, which GameState reads when its AI kick wait ends. notifyPlayerReachedBall and
 * designatedPlayerKicked feed the restart back into GameState's timed waits, and the remaining
 * methods move human control between players by distance to the ball.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SoccerRush
{
    public class BallMonitor : GameComponent
    {
        private SoccerRush _game;
        /// <summary>
        /// Cue handles returned by PlayIfNotPlaying are stored back so that the next goal passes
        /// the same cue in again.
        /// </summary>
        private Cue _scoreCue, _booCue;
        
        /// <summary>
        /// Player sent to take the current restart. It is set by Update when the ball enters an S
        /// or B zone, cleared by designatedPlayerKicked and read by GameState for the AI kick.
        /// Goals leave it unchanged.
        /// </summary>
        private Player _designatedPlayer = null;

        public BallMonitor(SoccerRush game) : base(game)
        {
            _game = game;
            // Adding itself to Components is what makes the framework call Update every frame
            // without the owner doing so.
            game.Components.Add(this);
        }

        public override void Update(GameTime gameTime)
        {
            GameState gameState = _game.getGameState();

            // Only GamePlay is checked, and every zone event calls toOutOfPlay, which switches the
            // state to OutOfPlay. A ball resting inside a zone therefore fires its event once, not
            // every frame until play resumes.
            if(gameState.getState() == GameState.State.GamePlay)
            {
                Ball b = _game.getBall();

                Rectangle bcRectangle = b.getCollisionRectangle();

                // Zones are tested in a fixed order and only the first match counts: G1, G2, then
                // S1, S2 and B1 to B4. A ball rectangle overlapping two zones resolves to the
                // earlier one.
                if(bcRectangle.Intersects(GameConstants.G1_ZONE))
                {
                    _booCue = _game.getAudioManager().PlayIfNotPlaying("Boo", _booCue);
                    gameState.teamScored(GameConstants.SIDE_RIGHT);
                    gameState.toOutOfPlay(GameConstants.G1_ZONE);
                    // Unlike the S and B restarts, which stop the ball with velocity 0, a goal
                    // leaves it moving at velocity 2. GameState recentres it with moveToCenter
                    // after its 1500 ms goal wait.
                    b.setVelocity(2);
                    
                }
                else if (bcRectangle.Intersects(GameConstants.G2_ZONE))
                {
                    _scoreCue = _game.getAudioManager().PlayIfNotPlaying("Score", _scoreCue);
                    gameState.teamScored(GameConstants.SIDE_LEFT);
                    gameState.toOutOfPlay(GameConstants.G2_ZONE);
                    b.setVelocity(2);
                }
                else
                {
                     // These defaults apply when no zone matches; outOfPlay then stays false and
                     // none of them are used.
                     Rectangle zone = new Rectangle();
                     Vector2 newPosition = new Vector2();
                     Vector2 newTarget = new Vector2();

                     Player.PlayerType playerType = Player.PlayerType.ForwardTop;
                     int oppositeTeam = GameConstants.SIDE_LEFT;

                     bool outOfPlay = false;

                    if(bcRectangle.Intersects(GameConstants.S1_ZONE))
                    {
                        zone = GameConstants.S1_ZONE;
                        // The restart point keeps the ball's X and sits 16 above the bottom edge
                        // of S1_ZONE. For example, bc.X = 300, S1_ZONE.Y = 0 and Height = 40 give
                        // (300, 24). Every branch puts the target 16 left and 32 above the restart
                        // point, here (284, -8).
                        newPosition = new Vector2(bcRectangle.X, GameConstants.S1_ZONE.Y + GameConstants.S1_ZONE.Height - 16);
                        newTarget = new Vector2(newPosition.X - 16, newPosition.Y - 32);
                        playerType = Player.PlayerType.ForwardBot;
                        outOfPlay = true;
                        // For S zones, the side that last owned the ball loses it, so a player of
                        // the other side is sent: ForwardBot here, ForwardTop for S2.
                        oppositeTeam = b.getLastOwner().getSide();
                    }
                    else if(bcRectangle.Intersects(GameConstants.S2_ZONE))
                    {
                        zone = GameConstants.S2_ZONE;
                        newPosition = new Vector2(bcRectangle.X, GameConstants.S2_ZONE.Y - 16);
                        newTarget = new Vector2(newPosition.X - 16, newPosition.Y - 32);
                        playerType = Player.PlayerType.ForwardTop;
                        outOfPlay = true;
                        oppositeTeam = b.getLastOwner().getSide();
                    }
                    else if(bcRectangle.Intersects(GameConstants.B1_ZONE))
                    {
                        zone = GameConstants.B1_ZONE;
                        // B1 and B2 restarts sit 128 - 16 = 112 right of G1_ZONE's right edge, 16
                        // above its top (B1) or bottom (B2) edge. SIDE_RIGHT is marked as the
                        // opposite team, so a left-side Goalie takes the restart.
                        newPosition = new Vector2(GameConstants.G1_ZONE.X + GameConstants.G1_ZONE.Width + 128 - 16, GameConstants.G1_ZONE.Y - 16);
                        newTarget = new Vector2(newPosition.X - 16, newPosition.Y - 32);
                        playerType = Player.PlayerType.Goalie;
                        outOfPlay = true;
                        oppositeTeam = GameConstants.SIDE_RIGHT;
                    }
                    else if(bcRectangle.Intersects(GameConstants.B2_ZONE))
                    {
                        zone = GameConstants.B2_ZONE;
                        newPosition = new Vector2(GameConstants.G1_ZONE.X + GameConstants.G1_ZONE.Width + 128 - 16, GameConstants.G1_ZONE.Y + GameConstants.G1_ZONE.Height - 16);
                        newTarget = new Vector2(newPosition.X - 16, newPosition.Y - 32);
                        playerType = Player.PlayerType.Goalie;
                        outOfPlay = true;
                        oppositeTeam = GameConstants.SIDE_RIGHT;
                    }
                    else if(bcRectangle.Intersects(GameConstants.B3_ZONE))
                    {
                        zone = GameConstants.B3_ZONE;
                        // B3 and B4 mirror this at 144 left of G2_ZONE's left edge, with SIDE_LEFT
                        // marked so that a right-side Goalie is sent.
                        newPosition = new Vector2(GameConstants.G2_ZONE.X - 128 - 16, GameConstants.G2_ZONE.Y - 16);
                        newTarget = new Vector2(newPosition.X - 16, newPosition.Y - 32);
                        playerType = Player.PlayerType.Goalie;
                        outOfPlay = true;
                        oppositeTeam = GameConstants.SIDE_LEFT;
                    }
                    else if(bcRectangle.Intersects(GameConstants.B4_ZONE))
                    {
                        zone = GameConstants.B4_ZONE;
                        newPosition = new Vector2(GameConstants.G2_ZONE.X - 128 - 16, GameConstants.G2_ZONE.Y + GameConstants.G2_ZONE.Height - 16);
                        newTarget = new Vector2(newPosition.X - 16, newPosition.Y - 32);
                        playerType = Player.PlayerType.Goalie;
                        outOfPlay = true;
                        oppositeTeam = GameConstants.SIDE_LEFT;
                    }

                    // toOutOfPlay runs first, switching the state and stripping human control. The
                    // ball is then parked at the restart point with no velocity and no owner.
                    if(outOfPlay) {
                        gameState.toOutOfPlay(zone);
                        b.setGamePosition(newPosition);
                        b.setVelocity(0);
                        b.setPlayerOwnership(null);
                        
                        // The restarting side is always the one other than oppositeTeam. Any value
                        // other than SIDE_LEFT falls to the else branch and selects a SIDE_LEFT
                        // player.
                        if(oppositeTeam == GameConstants.SIDE_LEFT)
                        {
                            Player[] players = _game.getPlayerManager().getPlayers();
                            // The scan runs from the last index down and stops at the first match,
                            // so among several players of the same side and type the
                            // highest-indexed one is sent. If none match, no heading is set and
                            // _designatedPlayer keeps its previous value.
                            for(int i = players.Length-1; i >= 0; i--)
                            {
                                if(players[i].getSide() == GameConstants.SIDE_RIGHT && players[i].getPlayerType() == playerType)
                                {
                                    players[i].setHeading(newTarget);
                                    _designatedPlayer = players[i];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            Player[] players = _game.getPlayerManager().getPlayers();
                            for(int i = players.Length-1; i >= 0; i--)
                            {
                                if(players[i].getSide() == GameConstants.SIDE_LEFT && players[i].getPlayerType() == playerType)
                                {
                                    players[i].setHeading(newTarget);
                                    _designatedPlayer = players[i];
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            base.Update(gameTime);
        }
        
        /// <summary>
        /// Forwards to GameState.toGamePlay, which starts the 1000 ms AI kick wait only when p is
        /// not player-controlled. The state stays OutOfPlay either way.
        /// </summary>
        public void notifyPlayerReachedBall(Player p)
        {
            _game.getGameState().toGamePlay(p);
        }

        /// <summary>
        /// Gives control to the HUMAN_TEAM player nearest the ball; GameState calls this after the
        /// AI restart kick and after the post-goal whistle. Control flags of other players are not
        /// cleared here.
        /// </summary>
        public void passControlToClosestPlayer()
        {
            Player[] players = _game.getPlayerManager().getPlayers();
            Player closestPlayer = null;

            for(int i = players.Length-1; i >= 0; i--)
            {
                if(players[i].getTeam() == GameConstants.HUMAN_TEAM)
                {
                    // Because the test uses >=, a later-examined, lower-indexed player wins on
                    // equal distance. Distances are truncated, so 5.2 and 5.9 both become 5 and
                    // tie. At least one HUMAN_TEAM player must exist, since closestPlayer is used
                    // without a null check.
                    if(closestPlayer == null || calcDistanceFromBall(closestPlayer) >= calcDistanceFromBall(players[i]))
                    {
                        closestPlayer = players[i];
                    }
                }
            }

            closestPlayer.setPlayerControlled(true);
        }

        /// <summary>
        /// Clears the restart assignment and sets GameState's _waiting flag. GameState then returns
        /// to GamePlay once just over 500 ms have accumulated.
        /// </summary>
        public void designatedPlayerKicked()
        {
            _designatedPlayer = null;
            _game.getGameState().setWaiting(true);
        }

        private int calcDistanceFromBall(Player player)
        {
            // Computes the Euclidean distance between the player and ball game positions,
            // truncated to int. For example, dx = 3 and dy = 4 give 5, while dx = 1 and dy = 1
            // give 1.41, returned as 1.
            return (int)Math.Sqrt(Math.Pow(player.getGamePositionVector().X - _game.getBall().getGamePositionVector().X, 2) + Math.Pow(player.getGamePositionVector().Y - _game.getBall().getGamePositionVector().Y, 2));
        }

        public void removeControlFromHuman()
        {
            Player[] players = _game.getPlayerManager().getPlayers();

            // The loop stops at the first match, so if several players were controlled only the
            // highest-indexed one is cleared.
            for(int i = players.Length-1; i >= 0; i--)
            {
                if(players[i].getPlayerControlled())
                {
                    players[i].setPlayerControlled(false);
                    break;
                }
            }
        }

        public Player getDesignatedPlayer()
        {
            return _designatedPlayer;
        }
    }
}
