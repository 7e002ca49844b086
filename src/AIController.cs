/*
 * Drives every computer-controlled player as a framework game component, which registers itself
 * with the game and is updated once per frame. In open play it re-plans every 100 ms. A ball
 * carrier picks a net point by role, the goalie and defenders pass when no opponent blocks the arc
 * ahead, and any carrier within aiming range shoots. Other players either race for the ball or
 * take a formation spot relative to it. While the ball is out of play, every player except the
 * ball monitor's designated one heads for a restart spot each frame. Every chosen point passes
 * through avoidCollisions before it becomes the heading, and generateAIKick lets outside code make
 * a given player pass or kick.
 */
using System;
using Microsoft.Xna.Framework;

namespace SoccerRush
{
    /// <summary>
    /// This class will be in charge of handling the execution AIs for a single game.
    /// </summary>
    public class AIController : GameComponent
    {
        /// <summary>
        /// Horizontal offset of the defenders from the ball. It is added for the left side and
        /// subtracted for the right, so left defenders sit 448 px to the ball's left and right
        /// defenders 448 px to its right.
        /// </summary>
        private const int LINE_DISTANCE = -448;

        //How far away to the right or left of a ball a forward can go to intercept it (when he isn't catching a pass).
        private const int FORWARD_TOP_DISTANCE_FROM_BALL = 100;
        /// <summary>
        /// FORWARD_BOT_DISTANCE_FROM_BALL is also the reach radius isBallWithinReach gives any
        /// player who is waiting for a pass, whatever the player's role.
        /// </summary>
        private const int FORWARD_BOT_DISTANCE_FROM_BALL = 150;
        private const int FORWARD_MID_DISTANCE_FROM_BALL = 200;

        //The positions where the forwards will stay when the ball is near the net.
        private const int FORWARD_TOP_LINE = 328;
        /// <summary>
        /// These are Y coordinates. The middle line sits one pixel below the nets' middle point of
        /// 639, and forwards keep these rows while sliding along X with the ball.
        /// </summary>
        private const int FORWARD_MID_LINE = 640;
        private const int FORWARD_BOT_LINE = 892;

        //The vertical position where the defenders will stay when he ball is in the middle (and above and below)
        private const int DEFENCE_TOP_LINE = 444;
        /// <summary>
        /// Defenders keep these rows whatever the ball's height; only their X follows the ball,
        /// within the clamps below.
        /// </summary>
        private const int DEFENCE_BOT_LINE = 828;

        //THe positions where the player will stay on the field linee (When neither the ball, nor the net are anywhere near him)
        private const int MIN_DEFENCE_LINE_LEFT = 448;
        /// <summary>
        /// 2304 - 448 = 1856, the largest X a right-side defender is clamped to, mirroring the
        /// smallest X of 448 for the left side.
        /// </summary>
        private const int MIN_DEFENCE_LINE_RIGHT = GameConstants.FIELD_WIDTH - MIN_DEFENCE_LINE_LEFT;

        /// <summary>
        /// Source of the ball, the player list, the game state and the ball monitor on every
        /// update.
        /// </summary>
        private SoccerRush _game;

        /// <summary>
        /// Milliseconds gathered since the last open-play decision pass. It grows in every state,
        /// so the first open-play frame after a pause runs at once. It is reset to zero rather than
        /// reduced, so time past 100 ms is dropped.
        /// </summary>
        private float _elapsed = 0;

        public AIController(SoccerRush game) : base(game)
        {
            _game = game;
            // Adding itself to the component list is what makes the framework call Update each
            // frame, so constructing the controller is the only setup needed.
            game.Components.Add(this);
        }

        public override void Update(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime.Milliseconds;

            // Only open play uses the 100 ms throttle. The out-of-play branch below runs every
            // frame, and other states do nothing beyond the base update.
            if (_game.getGameState().getState() == GameState.State.GamePlay)
            {
                //To mitgate the processor load, the AI only determines it's next action every 100 milliseconds
                if (_elapsed >= 100)
                {
                    _elapsed = 0;

                    
                    // The ball position is shifted up and left by half the ball size, 16 px each
                    // way, before any chase distance or formation spot is worked out from it.
                    Vector2 ballPosition = _game.getBall().getGamePositionVector();

                    //Adjusting ball position
                    ballPosition.X = ballPosition.X - (GameConstants.BALL_WIDTH / 2);
                    ballPosition.Y = ballPosition.Y - (GameConstants.BALL_HEIGHT / 2);

                    Player[] players = _game.getPlayerManager().getPlayers();
                    // Best chase distance per side so far, seeded with the field width.
                    // isBallWithinReach returns exactly this value when the ball is out of reach,
                    // so an out-of-reach player never passes the strict less-than test.
                    double minLeftBallDistance = GameConstants.FIELD_WIDTH;
                    double minRightBallDistance = GameConstants.FIELD_WIDTH;
                    // One target is shared by all players in the loop and overwritten for each. A
                    // branch that assigns nothing leaves the previous player's value in place.
                    Vector2 target = new Vector2();
                    

                    //decision making goes here
                    for (int i = players.Length - 1; i >= 0; i--)
                    {
                        // Human-controlled and sleeping players get no new heading in this pass.
                        if (!(players[i].getPlayerControlled() || players[i].getState() == Player.PlayerState.Sleeping))
                        {

                            // The carrier picks a net point by role, the goalie or a defender may
                            // pass, and then any carrier may shoot. All other players either chase
                            // or take a formation spot.
                            if (_game.getBall().getOwner() == players[i])
                            {
                                //Handle passing/shooting here
                                if (players[i].getPlayerType() == Player.PlayerType.ForwardTop)
                                {
                                    // Each forward aims at the point of the opposing net that
                                    // matches its row; left-side players attack the right net and
                                    // right-side players the left.
                                    if (players[i].getSide() == GameConstants.SIDE_LEFT)
                                    {
                                        target = GameConstants.POS_RIGHTNET_TOP;
                                    }
                                    else
                                    {
                                        target = GameConstants.POS_LEFTNET_TOP;
                                    }
                                }
                                else
                                {
                                    if (players[i].getPlayerType() == Player.PlayerType.ForwardMid)
                                    {
                                        if (players[i].getSide() == GameConstants.SIDE_LEFT)
                                        {
                                            target = GameConstants.POS_RIGHTNET_MIDDLE;
                                        }
                                        else
                                        {
                                            target = GameConstants.POS_LEFTNET_MIDDLE;
                                        }
                                    }
                                    else
                                    {
                                        if (players[i].getPlayerType() == Player.PlayerType.ForwardBot)
                                        {
                                            if (players[i].getSide() == GameConstants.SIDE_LEFT)
                                            {
                                                target = GameConstants.POS_RIGHTNET_BOT;
                                            }
                                            else
                                            {
                                                target = GameConstants.POS_LEFTNET_BOT;
                                            }
                                        }
                                        else
                                        {
                                            if (players[i].getPlayerType() == Player.PlayerType.Goalie)
                                            {
                                                // Set when an awake opponent is found close and
                                                // ahead; the scan stops at the first such opponent.
                                                bool sendingPass = false;

                                                //Attempt to make the pass
                                                for (int j = players.Length - 1; j >= 0; j--)
                                                {
                                                    // Teammates and sleeping opponents are ignored by
                                                    // the scan.
                                                    if (players[j].getTeam() != players[i].getTeam() && players[j].getState() != Player.PlayerState.Sleeping)
                                                    {
                                                        double dist = getDistanceBetweenPlayers(players[j], players[i]);
                                                        // The angle is measured from this player to the
                                                        // opponent and lies in [0, 2pi).
                                                        double angle = getAngleBetweenPlayers(players[i], players[j]);

                                                        

                                                        // Only opponents within 300 px in front count: 110-250
                                                        // degrees facing left, 290-70 degrees facing right.
                                                        if (dist < GameConstants.AI_MIN_SHOOTING_DISTANCE && players[i].isFacingLeft() && angle < MathHelper.ToRadians(250) && angle > MathHelper.ToRadians(110))
                                                        {
                                                            sendingPass = true;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            if (dist < GameConstants.AI_MIN_SHOOTING_DISTANCE && !players[i].isFacingLeft() && (angle < MathHelper.ToRadians(70) || angle > MathHelper.ToRadians(290)))
                                                            {
                                                                sendingPass = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                // The pass call is made only when the scan found no
                                                // opponent in the arc ahead. Of the last two flags,
                                                // one is true for the left side and the other for
                                                // the right.
                                                if (!sendingPass)
                                                {
                                                    players[i].passTheBall(false, false, players[i].getSide() != GameConstants.SIDE_LEFT, players[i].getSide() == GameConstants.SIDE_LEFT);
                                                }

                                                // Held or passed, the goalie heads for the middle of the
                                                // other team's net, as the forward in the middle does.
                                                target = players[i].getSide() == GameConstants.SIDE_LEFT ? GameConstants.POS_RIGHTNET_MIDDLE : GameConstants.POS_LEFTNET_MIDDLE;
                                            }
                                            else
                                            {
                                                // Both defenders run the same opponent scan as the
                                                // goalie, then head for the opposing net's top or
                                                // bottom point to match their row.
                                                if (players[i].getPlayerType() == Player.PlayerType.DefenceBot || players[i].getPlayerType() == Player.PlayerType.DefenceTop)
                                                {
                                                    bool sendingPass = false;

                                                    //Attempt to make the pass
                                                    for (int j = players.Length - 1; j >= 0; j--)
                                                    {
                                                        if (players[j].getTeam() != players[i].getTeam() && players[j].getState() != Player.PlayerState.Sleeping)
                                                        {
                                                            double dist = getDistanceBetweenPlayers(players[j], players[i]);
                                                            double angle = getAngleBetweenPlayers(players[i], players[j]);

                                                            if (dist < GameConstants.AI_MIN_SHOOTING_DISTANCE && players[i].isFacingLeft() && angle < MathHelper.ToRadians(250) && angle > MathHelper.ToRadians(110))
                                                            {
                                                                sendingPass = true;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                if (dist < GameConstants.AI_MIN_SHOOTING_DISTANCE && !players[i].isFacingLeft() && (angle < MathHelper.ToRadians(70) || angle > MathHelper.ToRadians(290)))
                                                                {
                                                                    sendingPass = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (!sendingPass)
                                                    {
                                                        players[i].passTheBall(false, false, players[i].getSide() != GameConstants.SIDE_LEFT, players[i].getSide() == GameConstants.SIDE_LEFT);
                                                    }

                                                    if (players[i].getSide() == GameConstants.SIDE_LEFT)
                                                    {
                                                        if (players[i].getPlayerType() == Player.PlayerType.DefenceTop)
                                                        {
                                                            target = GameConstants.POS_RIGHTNET_TOP;
                                                        }
                                                        else
                                                        {
                                                            target = GameConstants.POS_RIGHTNET_BOT;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (players[i].getPlayerType() == Player.PlayerType.DefenceTop)
                                                        {
                                                            target = GameConstants.POS_LEFTNET_TOP;
                                                        }
                                                        else
                                                        {
                                                            target = GameConstants.POS_LEFTNET_BOT;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                //Try to make a shot if possible, at the net the player's side attacks
                                Vector2 targetNet = players[i].getSide() == GameConstants.SIDE_RIGHT ? GameConstants.POS_LEFTNET_MIDDLE : GameConstants.POS_RIGHTNET_MIDDLE;
                                // The shot test always measures to the middle of the net the
                                // player's side attacks, whatever point was chosen as target
                                // above.
                                double distance = getDistance(players[i].getGamePositionVector(), targetNet);

                                // Shooting is only tried within the player's own aiming distance;
                                // beyond it the carrier just keeps moving toward target.
                                if (distance <= players[i].getAimingDistance())
                                {
                                    // getAngle returns a signed angle in (-pi, pi] with Y growing
                                    // downward, so a positive angle means the net lies below the
                                    // player.
                                    double angleTarget = getAngle(players[i].getGamePositionVector(), targetNet);
                                    int kickType = 0;

                                    //1-Top 2-Middle 3-Bottom
                                    if (angleTarget < MathHelper.PiOver4 && angleTarget > -MathHelper.PiOver4)
                                    {
                                        // The upper bound of Next is exclusive, so (1, 4) yields
                                        // 1, 2 or 3. A roughly level shot, within 45 degrees
                                        // either way, may go to any of the three.
                                        kickType = GameConstants.RandomGenerator.Next(1, 4);
                                    }
                                    else
                                    {
                                        // With the net below the player, only 2 or 3 can be drawn.
                                        if (angleTarget < MathHelper.Pi && angleTarget > 0)
                                        {
                                            kickType = GameConstants.RandomGenerator.Next(2, 4);
                                        }
                                        else
                                        {
                                            // With the net above, only 1 or 2 can be drawn. An
                                            // angle of exactly pi, with the net straight to the
                                            // left, matches no branch and leaves kickType at 0, so
                                            // no kick is made.
                                            if (angleTarget > -MathHelper.Pi && angleTarget < 0)
                                            {
                                                kickType = GameConstants.RandomGenerator.Next(1, 3);
                                            }
                                        }
                                    }

                                    if (kickType > 0)
                                    {
                                        // The kick type chooses which of the first two flags is
                                        // true: the first for 1, neither for 2, the second for 3.
                                        // The third flag is true in every case.
                                        switch (kickType)
                                        {
                                            case 1:
                                                players[i].handleKickEvent(true, false, true, false);
                                                break;
                                            case 2:
                                                players[i].handleKickEvent(false, false, true, false);
                                                break;
                                            case 3:
                                                players[i].handleKickEvent(false, true, true, false);
                                                break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // -1 marks a player who is not chasing. It stays -1 when a
                                // teammate holds the ball or, for a goalie, when anyone holds it,
                                // so the goalie goes after a loose ball only.
                                double ballDistance = -1;

                                //Determine if the player should try and go after the ball
                                if (!(_game.getBall().getOwner() != null && (_game.getBall().getOwner().getTeam() == players[i].getTeam() || players[i].getPlayerType() == Player.PlayerType.Goalie)))
                                {
                                    // The distance is taken from the shifted ball position. For
                                    // example, a forward 200 px away is inside his 256 px radius
                                    // and gets 200, while a forward 300 px away gets 2304.
                                    ballDistance = isBallWithinReach(players[i], ballPosition);

                                    // Players are checked from the last index down, and a player
                                    // chases only when strictly nearer than every same-side player
                                    // checked before him. Those already assigned the ball keep it
                                    // as their target even if a nearer teammate follows.
                                    if (players[i].getSide() == GameConstants.SIDE_LEFT && ballDistance < minLeftBallDistance)
                                    {
                                        minLeftBallDistance = ballDistance;
                                        target = ballPosition;
                                    }
                                    else
                                    {
                                        if (players[i].getSide() == GameConstants.SIDE_RIGHT && ballDistance < minRightBallDistance)
                                        {
                                            minRightBallDistance = ballDistance;
                                            target = ballPosition;
                                        }
                                        else
                                        {
                                            // Resetting to -1 sends a player who lost the race, or
                                            // was out of reach, to a formation spot instead.
                                            ballDistance = -1;
                                        }
                                    }
                                }

                                //Player is not racing for the ball (or he isn't winning), determine positions!
                                if (ballDistance == -1)
                                {
                                    // Formation spot for open play, based on the shifted ball
                                    // position.
                                    target = determinePlayerMovement(players[i], ballPosition);
                                }
                            }

                            //Adjust for Collisions
                            target = avoidCollisions(players[i], target);

                            //Set the Heading.
                            players[i].setHeading(target);
                        }
                    }
                }
            }
            else
            {
                // No throttle applies here; headings are refreshed every frame while the ball is
                // out of play.
                if(_game.getGameState().getState() == GameState.State.OutOfPlay)
                {

                    Player[] players = _game.getPlayerManager().getPlayers();


                    //decision making goes here
                    for (int i = players.Length - 1; i >= 0; i--)
                    {
                        // The designated player is skipped, so his own movement is left to
                        // whatever designated him.
                        if (_game.getBallMonitor().getDesignatedPlayer() != players[i])
                        {
                            // Unlike open play, the raw ball position is used here, without the 16
                            // px shift.
                            Vector2 newPosition = determineInitialPositions(players[i], _game.getBall().getGamePositionVector());
                            //Adjust for Collisions
                            newPosition = avoidCollisions(players[i], newPosition);
                            players[i].setHeading(newPosition);
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Returns the straight-line distance from player to ball when the ball lies strictly
        /// inside the player's reach radius, and FIELD_WIDTH otherwise. The radii are 150 px when
        /// waiting for a pass, 320 px for defenders, 256 px for forwards and 32 px for the goalie.
        /// </summary>
        private double isBallWithinReach(Player p, Vector2 ballPosition)
        {
            const int DEFENCE_INTERCEPT_RADIUS = GameConstants.PLAYER_WIDTH * 5;
            const int GOALIE_INTERCEPT_RADIUS = GameConstants.PLAYER_WIDTH / 2;

            Vector2 playerPosition = p.getGamePositionVector();
            // A type the switch does not name keeps radius 0. A squared distance is never below 0,
            // so such a player always gets FIELD_WIDTH.
            int radius = 0;

            //To check if the ball is close enough, we just check the radius of the object. NOTE: We need to move it to the center
            if (p.isWaitingForPass())
            {
                radius = FORWARD_BOT_DISTANCE_FROM_BALL;
                
            }
            else
            {
                switch (p.getPlayerType())
                {
                    case Player.PlayerType.DefenceTop:
                    case Player.PlayerType.DefenceBot:
                        radius = DEFENCE_INTERCEPT_RADIUS;
                        break;
                    case Player.PlayerType.ForwardTop:
                    case Player.PlayerType.ForwardMid:
                    case Player.PlayerType.ForwardBot:
                        radius = GameConstants.PLAYER_WIDTH * 4;
                        break;
                    case Player.PlayerType.Goalie:
                        radius = GOALIE_INTERCEPT_RADIUS;
                        break;
                }
            }

            // Squared distances are compared so the square root is only taken on a hit. For a
            // player at (1000, 600) and the ball at (1200, 600), 40000 < 65536 for a forward,
            // giving 200, while the goalie's 1024 fails.
            double dist = Math.Pow(playerPosition.X - ballPosition.X, 2) + Math.Pow(playerPosition.Y - ballPosition.Y, 2);

            if (dist < Math.Pow(radius, 2))
            {
                return Math.Sqrt(dist);
            }
            else
            {
                return GameConstants.FIELD_WIDTH;
            }
        }

        /// <summary>
        /// Open-play spot for a player who is not chasing. Forwards stand ahead of the ball toward
        /// the net they attack, defenders stand behind it, and the goalie stays in front of his own
        /// net.
        /// </summary>
        private Vector2 determinePlayerMovement(Player p, Vector2 ballPosition)
        {
            Vector2 newPosition = new Vector2();
            const int HORIZONTAL_COLLISION_ADJUSTMENT = 48;

            switch (p.getPlayerType())
            {
                case Player.PlayerType.Goalie:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        // The left goalie stands at X = 64 + 120 - 48 = 136 and the right goalie
                        // at 2240 - 120 = 2120, so the 48 px adjustment applies to the left goalie
                        // only.
                        newPosition.X = GameConstants.POS_LEFTNET_MIDDLE.X + 120 - HORIZONTAL_COLLISION_ADJUSTMENT;
                        // Y follows the ball within 481 to 733, the net's span less one ball
                        // height. For example, a ball at Y 300 puts the goalie at 481.
                        newPosition.Y = MathHelper.Clamp(ballPosition.Y, GameConstants.POS_LEFTNET_TOP.Y - GameConstants.BALL_HEIGHT, GameConstants.POS_LEFTNET_BOT.Y - GameConstants.BALL_HEIGHT);
                    }
                    else
                    {
                        newPosition.X = GameConstants.POS_RIGHTNET_MIDDLE.X - 120;
                        newPosition.Y = MathHelper.Clamp(ballPosition.Y, GameConstants.POS_RIGHTNET_TOP.Y - GameConstants.BALL_HEIGHT, GameConstants.POS_RIGHTNET_BOT.Y - GameConstants.BALL_HEIGHT);
                    }
                    break;

                case Player.PlayerType.ForwardTop:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        // Forward X follows the ball with no clamp. For example, a left top
                        // forward with the ball at X 1000 heads for (1100, 328).
                        newPosition = new Vector2(ballPosition.X + FORWARD_TOP_DISTANCE_FROM_BALL, FORWARD_TOP_LINE);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X - FORWARD_TOP_DISTANCE_FROM_BALL, FORWARD_TOP_LINE);
                    }
                    break;

                case Player.PlayerType.ForwardMid:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition = new Vector2(ballPosition.X + FORWARD_MID_DISTANCE_FROM_BALL, FORWARD_MID_LINE);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X - FORWARD_MID_DISTANCE_FROM_BALL, FORWARD_MID_LINE);
                    }
                    break;

                case Player.PlayerType.ForwardBot:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition = new Vector2(ballPosition.X + FORWARD_BOT_DISTANCE_FROM_BALL, FORWARD_BOT_LINE);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X - FORWARD_BOT_DISTANCE_FROM_BALL, FORWARD_BOT_LINE);
                    }
                    break;

                case Player.PlayerType.DefenceTop:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition = new Vector2(ballPosition.X + LINE_DISTANCE, DEFENCE_TOP_LINE);
                        // For example, a ball at X 700 gives 252, which is clamped up to 448.
                        newPosition.X = MathHelper.Clamp(newPosition.X, MIN_DEFENCE_LINE_LEFT, GameConstants.FIELD_WIDTH);
                    }
                    else
                    {
                        // Subtracting the negative offset moves the defender right of the ball.
                        // For example, a ball at 1600 gives 2048, which is clamped to 1856.
                        newPosition = new Vector2(ballPosition.X - LINE_DISTANCE, DEFENCE_TOP_LINE);
                        newPosition.X = MathHelper.Clamp(newPosition.X, 0, MIN_DEFENCE_LINE_RIGHT);
                    }
                    break;

                case Player.PlayerType.DefenceBot:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition = new Vector2(ballPosition.X + LINE_DISTANCE, DEFENCE_BOT_LINE);
                        newPosition.X = MathHelper.Clamp(newPosition.X, MIN_DEFENCE_LINE_LEFT, GameConstants.FIELD_WIDTH);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X - LINE_DISTANCE, DEFENCE_BOT_LINE);
                        newPosition.X = MathHelper.Clamp(newPosition.X, 0, MIN_DEFENCE_LINE_RIGHT);

                    }
                    break;
            }


            return newPosition;
        }

        /// <summary>
        /// Restart spots while the ball is out of play. The goalie and defenders match
        /// determinePlayerMovement, but forwards are mirrored to stand behind the ball on their own
        /// side instead of ahead of it.
        /// </summary>
        private Vector2 determineInitialPositions(Player p, Vector2 ballPosition)
        {
            Vector2 newPosition = new Vector2();

            // Only the left goalie's X uses this constant, giving 136 as in open play.
            const int HORIZONTAL_COLLISION_ADJUSTMENT = 48;

            switch (p.getPlayerType())
            {
                case Player.PlayerType.Goalie:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition.X = GameConstants.POS_LEFTNET_MIDDLE.X + 120 - HORIZONTAL_COLLISION_ADJUSTMENT;
                        newPosition.Y = MathHelper.Clamp(ballPosition.Y, GameConstants.POS_LEFTNET_TOP.Y - GameConstants.BALL_HEIGHT, GameConstants.POS_LEFTNET_BOT.Y - GameConstants.BALL_HEIGHT);
                    }
                    else
                    {
                        newPosition.X = GameConstants.POS_RIGHTNET_MIDDLE.X - 120;
                        newPosition.Y = MathHelper.Clamp(ballPosition.Y, GameConstants.POS_RIGHTNET_TOP.Y - GameConstants.BALL_HEIGHT, GameConstants.POS_RIGHTNET_BOT.Y - GameConstants.BALL_HEIGHT);
                    }
                    break;

                case Player.PlayerType.ForwardTop:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        // For example, a ball at X 1152 puts a left top forward at (1052, 328),
                        // where open play would put him at 1252.
                        newPosition = new Vector2(ballPosition.X - FORWARD_TOP_DISTANCE_FROM_BALL, FORWARD_TOP_LINE);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X + FORWARD_TOP_DISTANCE_FROM_BALL, FORWARD_TOP_LINE);
                    }
                    break;

                case Player.PlayerType.ForwardMid:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition = new Vector2(ballPosition.X - FORWARD_MID_DISTANCE_FROM_BALL, FORWARD_MID_LINE);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X + FORWARD_MID_DISTANCE_FROM_BALL, FORWARD_MID_LINE);
                    }
                    break;

                case Player.PlayerType.ForwardBot:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition = new Vector2(ballPosition.X - FORWARD_BOT_DISTANCE_FROM_BALL, FORWARD_BOT_LINE);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X + FORWARD_BOT_DISTANCE_FROM_BALL, FORWARD_BOT_LINE);
                    }
                    break;

                case Player.PlayerType.DefenceTop:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition = new Vector2(ballPosition.X + LINE_DISTANCE, DEFENCE_TOP_LINE);
                        newPosition.X = MathHelper.Clamp(newPosition.X, MIN_DEFENCE_LINE_LEFT, GameConstants.FIELD_WIDTH);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X - LINE_DISTANCE, DEFENCE_TOP_LINE);
                        newPosition.X = MathHelper.Clamp(newPosition.X, 0, MIN_DEFENCE_LINE_RIGHT);
                    }
                    break;

                case Player.PlayerType.DefenceBot:
                    if (p.getSide() == GameConstants.SIDE_LEFT)
                    {
                        newPosition = new Vector2(ballPosition.X + LINE_DISTANCE, DEFENCE_BOT_LINE);
                        newPosition.X = MathHelper.Clamp(newPosition.X, MIN_DEFENCE_LINE_LEFT, GameConstants.FIELD_WIDTH);
                    }
                    else
                    {
                        newPosition = new Vector2(ballPosition.X - LINE_DISTANCE, DEFENCE_BOT_LINE);
                        newPosition.X = MathHelper.Clamp(newPosition.X, 0, MIN_DEFENCE_LINE_RIGHT);
                    }
                    break;
            }


            return newPosition;
        }

        /// <summary>
        /// Used to make a player target change in order to avoid oncoming collisions.
        /// </summary>
        /// <param name="p">Player</param>
        /// <param name="heading">Intended target</param>
        /// <returns>Modified target</returns>
        private Vector2 avoidCollisions(Player p, Vector2 heading)
        {
            // A horizontal collision takes precedence; a vertical one is only handled when there
            // is no horizontal one.
            if (p.getHCollision() != GameConstants.COLLISION_NONE)
            {
                if (p.getHCollision() == GameConstants.COLLISION_RIGHT_WBALL || p.getHCollision() == GameConstants.COLLISION_LEFT_WBALL)
                {
                    // When the collision involves the ball, the player kicks with every flag false
                    // and the heading is returned unchanged.
                    p.handleKickEvent(false, false, false, false);
                }
                else
                {
                    // Angle from the player to the intended heading, with Y growing downward.
                    double ang = Math.Atan2(heading.Y - p.getGamePositionY(), heading.X - p.getGamePositionX());

                    // A target below the player moves the heading 200 px up, and any other moves
                    // it 200 px down. For example, a player at (500, 500) heading for (800, 600)
                    // has an angle of about 0.32, so the heading becomes (800, 400).
                    if (ang < MathHelper.Pi && ang > 0)
                    {
                        heading.Y -= GameConstants.AI_COLLISION_AVOID;
                    }
                    else
                    {
                        heading.Y += GameConstants.AI_COLLISION_AVOID;
                    }
                }
            }
            else
            {
                if (p.getVCollision() != GameConstants.COLLISION_NONE)
                {
                    double ang = Math.Atan2(heading.Y - p.getGamePositionY(), heading.X - p.getGamePositionX());

                    // Atan2 stays within (-pi, pi], so targets to the left lie beyond pi/2 either
                    // way. Those move 200 px left, all others 200 px right.
                    if (Math.Abs(ang) > MathHelper.PiOver2)
                    {
                        heading.X -= GameConstants.AI_COLLISION_AVOID;
                    }
                    else
                    {
                        heading.X += GameConstants.AI_COLLISION_AVOID;
                    }
                }
            }

            return heading;
        }

        /// <summary>
        /// Makes a given player pass or kick, choosing by which half of the field the player stands
        /// on.
        /// </summary>
        public void generateAIKick(Player p)
        {
            if (p.getGamePositionX() < (GameConstants.FIELD_WIDTH / 2))
            {
                // B1_ZONE's right edge is X 128, and 2 * 64 = 128. So a player at X 200 (72 px
                // off) faces right and passes with the fourth flag, while one at X 300 (172 px
                // off) falls to the coin flip.
                if (Math.Abs(p.getGamePositionX() - (GameConstants.B1_ZONE.X + GameConstants.B1_ZONE.Width)) < (2 * GameConstants.PLAYER_WIDTH))
                {
                    p.setFacingLeft(false);
                    p.handlePassEvent(false, false, false, true);
                }
                else
                {
                    // Next(0, 2) yields 0 or 1, an even choice between passing and kicking. Both
                    // face left and set only the third flag.
                    switch (GameConstants.RandomGenerator.Next(0, 2))
                    {
                        case 0:
                            p.setFacingLeft(true);
                            p.handlePassEvent(false, false, true, false);
                            break;

                        case 1:
                            p.setFacingLeft(true);
                            p.handleKickEvent(false, false, true, false);
                            break;
                    }
                }
            }
            else
            {
                // On the right half, p is turned to face left, but the pass is issued through
                // whichever player the ball monitor currently designates.
                p.setFacingLeft(true);
                _game.getBallMonitor().getDesignatedPlayer().handlePassEvent(false, false, true, false);
            }
        }

        /// <summary>
        /// Euclidean distance, so the order of the two players does not matter.
        /// </summary>
        private double getDistanceBetweenPlayers(Player p1, Player p2)
        {
            return Math.Sqrt(Math.Pow(p2.getGamePositionVector().X - p1.getGamePositionVector().X, 2) + Math.Pow(p2.getGamePositionVector().Y - p1.getGamePositionVector().Y, 2));
        }

        /// <summary>
        /// Angle from p1 to p2 in radians, in [0, 2pi), with Y growing downward.
        /// </summary>
        private double getAngleBetweenPlayers(Player p1, Player p2)
        {
            double angle = Math.Atan2(p2.getGamePositionY() - p1.getGamePositionY(), p2.getGamePositionX() - p1.getGamePositionX());
            // Negative results from Atan2 are shifted by 2pi. For example, an opponent straight
            // above gives -pi/2, which becomes 3pi/2, or 270 degrees, and lies in neither blocking
            // arc.
            return angle < 0 ? angle + MathHelper.TwoPi : angle;
        }

        private double getDistance(Vector2 v1, Vector2 v2)
        {
            return Math.Sqrt(Math.Pow(v2.X - v1.X, 2) + Math.Pow(v2.Y - v1.Y, 2));
        }

        /// <summary>
        /// Unlike getAngleBetweenPlayers, the result stays signed in (-pi, pi], and the shot
        /// branches in Update depend on that sign.
        /// </summary>
        private double getAngle(Vector2 v1, Vector2 v2)
        {
            return Math.Atan2(v2.Y - v1.Y, v2.X - v1.X);
        }
    }
}
