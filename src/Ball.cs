using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SoccerRush
{
    /// <summary>
    /// This class is responsible for rendering and controlling the behavior of the ball.
    /// </summary>
    public class Ball : DrawableGameComponent
    {
        /// <summary>
        /// This enumeration stores the two possible animations for the ball.
        /// </summary>
        public enum Animation
        {
            Rotation1, Rotation2
        }
        /// <summary>
        /// This enumeration stores the four possible states the ball can be in (idle, rolling, moving with player, moving to center).
        /// </summary>
        public enum BallState
        {
            Idle, Rolling, MovingWithPlayer, MovingToCenter
        }

        /// <summary>
        /// This constant contains the maximum velocity of the ball.
        /// </summary>
        private const int MAX_VELOCITY = 5;

        /// <summary>
        /// This constant contains the minimum velocity of the ball.
        /// </summary>
        private const int MIN_VELOCITY = 0;

        /// <summary>
        /// This attribute contains a reference to the main game object.
        /// </summary>
        SoccerRush _game;

        /// <summary>
        /// This attribute contains a reference to the sprite batch.
        /// </summary>
        SpriteBatch _batch;

        /// <summary>
        /// This attribute contains the ball texture object.
        /// </summary>
        Texture2D _ballTexture;

        /// <summary>
        /// This attribute contains the current game position of the ball.
        /// </summary>
        Vector2 _gPosition;

        /// <summary>
        /// This attribute contains the future game position of the ball.
        /// </summary>
        Vector2 _newgPosition;

        /// <summary>
        /// This attribute stores the previous position of the ball (used with players and collisions).
        /// </summary>
        Vector2 _previousPosition;

        /// <summary>
        /// This attribute stores the current angle of the ball (used in rolling).
        /// </summary>
        double _angle;

        /// <summary>
        /// This attribute stores the current velocity of the ball.
        /// </summary>
        int _velocity;

        /// <summary>
        /// This attribute stores a reference to a player object (refers to the current player that the ball belongs to).
        /// </summary>
        Player _owner;

        /// <summary>
        /// This attribute stores a reference to the previously controlling player, this is utilized by the AI.
        /// </summary>
        Player _lastOwner;

        /// <summary>
        /// This attribute contains the current state of the ball.
        /// </summary>
        BallState _state;

        /// <summary>
        /// This attribute contains the current ball animation.
        /// </summary>
        Animation _animation;

        /// <summary>
        /// This attribute contains the elapsed time used in rolling the ball.
        /// </summary>
        float _elapsedTime;

        /// <summary>
        /// This attribute contains the elapsed time used in switching the rolling animation.
        /// </summary>
        float _rollTimer;


        /// <summary>
        /// This constructor registers itself with the game object, and initializes the initial ball position.
        /// </summary>
        /// <param name="game">This parameter contains a reference to the game object.</param>
        public Ball(SoccerRush game)
            : base(game)
        {
            _game = game;
            _game.Components.Add(this);
            DrawOrder = GameConstants.DRAW_BALL;

            // setup the initial ball position
            _gPosition = new Vector2(1136, 624);

            //setup the ball state
            _state = BallState.Idle;
        }

        /// <summary>
        /// This method updates the various states of the ball depending on its state and the current state of the game.
        /// </summary>
        /// <param name="gameTime">This parameter contains a reference to the game time object.</param>
        public override void Update(GameTime gameTime)
        {
            // Both timers collect milliseconds in every game state, so decelerate and the
            // animation may act on the first frame after a long pause.
            _elapsedTime += gameTime.ElapsedGameTime.Milliseconds;
            _rollTimer += gameTime.ElapsedGameTime.Milliseconds;

            // move the ball to the center of the screen after the goal has been scored
            if (_game.getGameState().getState() == GameState.State.OutOfPlay)
            {
                switch (_state)
                {
                    case BallState.MovingToCenter:

                        // This is the same centre spot the constructor uses; both must change
                        // together.
                        int destX = 1136;
                        int destY = 624;

                        if (_gPosition.X < destX)
                        {
                            // The ball steps 5 pixels per axis each frame and the clamp stops it
                            // exactly on the target. That exact stop is what lets the equality
                            // check below succeed even when the distance is not a multiple of 5.
                            _gPosition.X = MathHelper.Clamp(_gPosition.X + 5, 0, destX);
                        }
                        else if (_gPosition.X > destX)
                        {
                            _gPosition.X = MathHelper.Clamp(_gPosition.X - 5, destX, GameConstants.FIELD_WIDTH);
                        }

                        if (_gPosition.Y < destY)
                        {
                            _gPosition.Y = MathHelper.Clamp(_gPosition.Y + 5, 0 ,destY);
                        }
                        else if (_gPosition.Y > destY)
                        {
                            _gPosition.Y = MathHelper.Clamp(_gPosition.Y - 5, destY, GameConstants.FIELD_HEIGHT);
                        }

                        // The game state is notified only once both axes match exactly. The ball
                        // then goes Idle, so the notification fires once per trip to the centre.
                        if (_gPosition.Y == destY && _gPosition.X == destX)
                        {
                            _game.getGameState().notifyBallInPlace();
                            _state = BallState.Idle;
                        }
                        break;
                    default:
                        // While out of play and not heading to centre, the ball keeps its last
                        // heading and speed, so a scoring shot carries on into the goal.
                        _gPosition.X += (float)Math.Cos(_angle) * _velocity;
                        _gPosition.Y += (float)Math.Sin(_angle) * _velocity;

                        decelerate();
                        
                        // The ball is held inside whichever goal zone it touches. The 16 and 32
                        // pixel insets keep the 32-pixel sprite inside the net. Nothing limits the
                        // ball when it touches neither zone.
                        if (getCollisionRectangle().Intersects(GameConstants.G1_ZONE))
                        {
                            _gPosition.X = MathHelper.Clamp(_gPosition.X, GameConstants.G1_ZONE.X + 16, GameConstants.G1_ZONE.X + GameConstants.G1_ZONE.Width);
                            _gPosition.Y = MathHelper.Clamp(_gPosition.Y, GameConstants.G1_ZONE.Y, GameConstants.G1_ZONE.Y + GameConstants.G1_ZONE.Height - 16);
                        }
                        else if (getCollisionRectangle().Intersects(GameConstants.G2_ZONE))
                        {
                            _gPosition.X = MathHelper.Clamp(_gPosition.X, GameConstants.G2_ZONE.X, GameConstants.G2_ZONE.X + GameConstants.G2_ZONE.Width - 32);
                            _gPosition.Y = MathHelper.Clamp(_gPosition.Y, GameConstants.G2_ZONE.Y, GameConstants.G2_ZONE.Y + GameConstants.G2_ZONE.Height - 16);
                        }
                        break;

                }

            }

            //move the ball at certains times during gameplay (e.g. kickoff)
            else if (_game.getGameState().getState() == GameState.State.GamePlay)
            {
                switch (_state)
                {               
                   
                    case BallState.Idle:
                        if (_owner != null)
                        {
                            _state = BallState.MovingWithPlayer;
                        }
                        break;
                    case BallState.MovingToCenter:
                        break;
                    case BallState.MovingWithPlayer:
                        if (_owner == null)
                        {
                            _state = BallState.Rolling;
                        }
                        else
                        {
                            _previousPosition = _gPosition;

                            // The target is the owner's position offset by 16 on X and 32 on Y,
                            // moved a further 10 pixels in the direction the owner faces, so the
                            // ball sits ahead of the player's feet.
                            int modifyX = _owner.getGamePositionX()+16;
                            
                            if (_owner.isFacingLeft())
                            {
                                modifyX = modifyX - 10;
                            }
                            else
                            {
                                modifyX = modifyX + 10;
                            }

                            int modifyY = _owner.getGamePositionY()+ 32;
                            int ballVelocity = 5;

                            // Each axis closes on the target by at most 5 pixels per frame and
                            // snaps onto it once within 5. The ball trails a fast player instead
                            // of teleporting.
                            if (modifyX < _previousPosition.X && (int)_previousPosition.X - modifyX > ballVelocity)
                            {
                                _gPosition.X += (ballVelocity * -1);
                            }
                            else if (modifyX > _previousPosition.X && modifyX - (int)_previousPosition.X > ballVelocity)
                            {
                                _gPosition.X += ballVelocity;
                            }
                            else
                            {
                                _gPosition.X = modifyX;
                            }

                            if (modifyY < _previousPosition.Y && (int)_previousPosition.Y - modifyY > ballVelocity)
                            {
                                _gPosition.Y += (ballVelocity * -1);
                            }
                            else if (modifyY > _previousPosition.Y && modifyY - (int)_previousPosition.Y > ballVelocity)
                            {
                                _gPosition.Y += ballVelocity;
                            }
                            else
                            {
                                _gPosition.Y = modifyY;
                            }

                            updateRollingAnimation();
                        }
                        break;
                    case BallState.Rolling:
                        // Picking up an owner changes the state but does not return, so this frame
                        // still rolls the ball once more.
                        if (_owner != null)
                        {
                            _state = BallState.MovingWithPlayer;
                        }

                        _previousPosition = _gPosition;
                        _newgPosition.X= _gPosition.X + (float)Math.Cos(_angle) * _velocity;
                        _newgPosition.Y = _gPosition.Y + (float)Math.Sin(_angle) * _velocity;

                        // Movement is gated on the current rectangle meeting the field and not on
                        // the new one. A ball that has just left the field freezes where it is,
                        // and one still touching the field may step out.
                        if (getCollisionRectangle().Intersects(GameConstants.FIELD_RECTANGLE))
                        {
                            _gPosition.X = _newgPosition.X;
                            _gPosition.Y = _newgPosition.Y;
                        }

                        decelerate();

                        updateRollingAnimation();
                        break;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This method decelerates the ball by decreasing its velocity at intervals of _elapsedTime seconds.
        /// </summary>
        private void decelerate()
        {
            // Speed drops by one every 1200 ms and stops at 0. A kick at speed 5 comes to rest
            // after about 6 seconds.
            if (_elapsedTime >= 1200)
            {
                // The clamp also caps a speed passed in from outside at 5 after the first drop.
                _velocity = MathHelper.Clamp(_velocity - 1, MIN_VELOCITY, MAX_VELOCITY);
                _elapsedTime = 0;
            }
        }

        /// <summary>
        /// This method updates the internal ball animation for rolling to the other state it is possible in.
        /// </summary>
        private void updateRollingAnimation()
        {
            // The frame flips at most every 50 ms and only while the ball moved this frame, so a
            // ball at rest keeps its frame.
            if (_rollTimer >= 50 && _previousPosition != _gPosition)
            {
                _rollTimer = 0;

                switch (_animation)
                {
                    case Animation.Rotation1:
                        _animation = Animation.Rotation2;
                        break;
                    case Animation.Rotation2:
                        _animation = Animation.Rotation1;
                        break;
                }
            }
        }

        /// <summary>
        /// This method changes the owner of the ball, and sets the previous owner.
        /// </summary>
        /// <param name="p">This parameter represents the player that will have the ball.</param>
        public void setPlayerOwnership(Player p)
        {
            // A null owner clears control but keeps _lastOwner, so the AI still knows who touched
            // the ball last.
            if (p != null)
            {
                _lastOwner = p;
            }
            _owner = p;
        }

        /// <summary>
        /// This method loads the ball texture and initializes the sprite batch.
        /// </summary>
        protected override void LoadContent()
        {
            _batch = new SpriteBatch(_game.GraphicsDevice);
            _ballTexture = _game.Content.Load<Texture2D>("textures\\ball");


            base.LoadContent();
        }

        /// <summary>
        /// This method initializes the attributes of this class.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// This method renders the ball at its current position and state.
        /// </summary>
        /// <param name="gameTime">This parameter contains a reference to the game time object.</param>
        public override void Draw(GameTime gameTime)
        {
            // The ball is hidden while it travels to the centre and on the intro, team select,
            // game over and credits screens.
            if (_state != BallState.MovingToCenter && _game.getGameState().getState() != GameState.State.Intro && _game.getGameState().getState() != GameState.State.TeamSelect && _game.getGameState().getState() != GameState.State.GameOver && _game.getGameState().getState() != GameState.State.Credits)
            {
                _batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                _batch.Draw(
                _ballTexture,
                new Rectangle
                (
                    getDrawPositionX(),
                    getDrawPositionY(),
                    GameConstants.BALL_WIDTH,
                    GameConstants.BALL_HEIGHT
                ),
                new Rectangle(
                    (int)_animation * 32,
                    0,
                    32,
                    32),
                    Color.White);

                _batch.End();
            }
            
            base.Draw(gameTime);
        }

        /// <summary>
        /// This method sets the velocity, angle, and state for the ball roll that works towards the opposite team any time after a goal has been scored.
        /// </summary>
        public void rollTowardsTeam()
        {
            // If team 1 scored last, the ball rolls within 70 degrees of the positive X axis.
            // Otherwise it rolls between 110 and 259 degrees, since Next excludes its upper bound.
            int currTeam = _game.getGameState().getLastTeamToScore();
            double angle;
            if (currTeam == GameConstants.SIDE_LEFT)
            {
                angle = MathHelper.ToRadians(GameConstants.RandomGenerator.Next(-70, 70));
            }
            else
            {
                angle = MathHelper.ToRadians(GameConstants.RandomGenerator.Next(110, 260));
            }
            setVelocityAndHeadingByAngle(angle, 3);

            _state = BallState.Rolling;
        }

        /// <summary>
        /// This method sets the velocity, angle, and state of the ball rolling that is used at the start of each round.
        /// </summary>
        public void initialRoll()
        {
            // The start-of-round roll takes a random direction from 0 to 359 degrees at speed 3.
            setVelocityAndHeadingByAngle(MathHelper.ToRadians(GameConstants.RandomGenerator.Next(0, 360)), 3);

            _state = BallState.Rolling;
        }

        /// <summary>
        /// This method sets the state of the ball to be in the process of being placed in the center of the field.
        /// </summary>
        public void moveToCenter()
        {
            _state = BallState.MovingToCenter;
        }

        /// <summary>
        /// This method is used by Player to 'kick' the ball in a certain direction, by setting its velocity and angle.
        /// </summary>
        /// <param name="angle">This parameter contains the new angle that the ball will soon be rolling at.</param>
        /// <param name="velocity">This parameter contains the velocity that the ball will soon be rolling at.</param>
        public void setVelocityAndHeadingByAngle(double angle, int velocity)
        {
            _velocity = velocity;
            _angle = angle;
        }

        /// <summary>
        /// This method sets the new ball angle based on the value passed in.
        /// </summary>
        /// <param name="angle">This parameter contains the new angle that the ball will soon be rolling at.</param>
        public void setHeadingByAngle(double angle)
        {
            // A heading set this way always uses the maximum speed of 5.
            setVelocityAndHeadingByAngle(angle, MAX_VELOCITY);
        }

        /// <summary>
        /// This method passes a location to the setHeadingByAngle method to determine what its new angle should be.
        /// </summary>
        /// <param name="heading">This parameter contains a vector that the ball will soon be rolling towards.</param>
        public void setHeading(Vector2 heading)
        {
            // The 16-pixel offsets aim from the centre of the 32-pixel sprite instead of its
            // corner. Y comes first in Atan2, so screen-down angles are positive.
            setHeadingByAngle(Math.Atan2(heading.Y - _gPosition.Y - 16, heading.X - _gPosition.X -16));
        }

        /// <summary>
        /// This method loads the passed value as a new game (non screen-based) vector.
        /// </summary>
        /// <param name="gPosition">This parameter contains the game position that this item will be placed into.</param>
        public void setGamePosition(Vector2 gPosition)
        {
            _gPosition = gPosition;
        }

        /// <summary>
        /// This method returns the game position of this class as a game vector.
        /// </summary>
        /// <returns>The game position as a vector2 object.</returns>
        public Vector2 getGamePositionVector()
        {
            return _gPosition;
        }
        
        /// <summary>
        /// This method returns the screen position of this class as an X coordinate.
        /// </summary>
        /// <returns>The X screen coordinate.</returns>
        public int getDrawPositionX()
        {
            return (int)(getGamePositionVector().X - _game.getField().getCameraPositionX());
        }

        /// <summary>
        /// This method returns the screen position of this class as an Y coordinate.
        /// </summary>
        /// <returns>The Y screen coordinate.</returns>
        public int getDrawPositionY()
        {
            return (int)(getGamePositionVector().Y  - _game.getField().getCameraPositionY());
        }

        /// <summary>
        /// This method returns whether or not the ball is currently being controlled by a player.
        /// </summary>
        /// <returns>True if the player has control over the ball, false otherwise.</returns>
        public bool controlledByPlayer()
        {
            return (_owner != null);
        }

        /// <summary>
        /// This method gets the current player that is controlling the ball.
        /// </summary>
        /// <returns>The player object that currently controls this ball.</returns>
        public Player getOwner()
        {
            return _owner;
        }

        /// <summary>
        /// This method gets the last player that controlled this ball.
        /// </summary>
        /// <returns>The player object that last controlled this ball.</returns>
        public Player getLastOwner()
        {
            return _lastOwner;
        }

        /// <summary>
        /// This method sets the ball velocity to the passed value.
        /// </summary>
        /// <param name="velocity">This parameter will contain the new velocity of the ball.</param>
        public void setVelocity(int velocity)
        {
            _velocity = velocity;
        }
        
        /// <summary>
        /// This method returns the current collision rectangle for this object.
        /// </summary>
        /// <returns>The current collision rectangle.</returns>
        public Rectangle getCollisionRectangle()
        {
            // This is a 9x9 box inset 12 pixels into the 32x32 sprite. Overlaps need to reach near
            // the ball's middle, not just its sprite edge.
            return new Rectangle((int)getGamePositionVector().X + 12, (int)getGamePositionVector().Y + 12, 9, 9);
        }
    }
}
