/*
 * Runs a timed pitch invasion as a component. Update advances a state machine by the frame's
 * milliseconds, moving a world-space position by a fixed step toward a heading that first tracks
 * the ball and is then set to a random point near the top of the field. Draw converts that
 * position to screen space with the field camera and borrows the players' dreams texture for the
 * nap overlays. Other code can poll getCollisionRectangle and isSleeping while it is on the pitch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SoccerRush
{
    /// <summary>
    /// Waits, then runs onto the pitch to the ball, naps once, runs to the top edge and stays
    /// InJail. No shown state leaves InJail, and initTimer runs only in the constructor, so the
    /// streaker appears at most once.
    /// </summary>
    public class Streaker : DrawableGameComponent
    {
        /// <summary>
        /// Units moved per axis per Update, not scaled by elapsed time, so the run speed follows
        /// the frame rate.
        /// </summary>
        private const int STREAKER_SPEED = 3;
        /// <summary>
        /// Lower bound of the run budget and the length of the nap, in milliseconds.
        /// </summary>
        private const int STREAKER_SLEEP_TIME = 10000;

        SoccerRush _game;
        Texture2D _streakerTexture;
        SpriteBatch _batch;
        Vector2 _gPosition;
        Vector2 _heading;
        /// <summary>
        /// Next(1, 4) yields 1, 2 or 3, a row of the dreams texture below the white zzz row 0.
        /// </summary>
        int _dream = GameConstants.RandomGenerator.Next(1, 4);
        int _sleepingAnimation;
        /// <summary>
        /// Once set, the heading stops following the ball.
        /// </summary>
        bool _reachedBall = false;
        bool _slept = false;

        private enum StreakerState
        {
            Waiting,
            Running,
            Sleeping,
            InJail
        }

        /// <summary>
        /// Values index a sheet three frames wide: Sleeping is 5, so getSourceRect takes column 5 %
        /// 3 = 2 and row 5 / 3 = 1, the rectangle at (128, 64).
        /// </summary>
        private enum StreakerAnimation
        {
            Idle,
            Running1,
            Running2,
            Falling1,
            Falling2,
            Sleeping
        }

        StreakerState _state;
        StreakerAnimation _animation;
        float _waitingTimer = 0;
        float _sleepingTimer = 0;
        float _animationTimer = 0;
        float _elapsed;
        bool _facingLeft;

        public Streaker(SoccerRush game)
            : base(game)
        {
            _game = game;
            game.Components.Add(this);
            DrawOrder = GameConstants.DRAW_STREAKER;
            initTimer();
        }

        public override void Update(GameTime gameTime)
        {
            // The same millisecond part the players use, 0 to 999.
            _elapsed = gameTime.ElapsedGameTime.Milliseconds;
            switch (_state)
            {
                case(StreakerState.Waiting):

                    if (_waitingTimer <= 0)
                    {
                        int xpos = GameConstants.RandomGenerator.Next(0, GameConstants.FIELD_WIDTH);       // random x coordinate
                        // Enters at a random x in [0, FIELD_WIDTH) on the S2_ZONE row; the run
                        // budget starts now, not at construction.
                        _gPosition = new Vector2(xpos, GameConstants.S2_ZONE.Y);
                        initSleepingTimer();
                        _state = StreakerState.Running;
                    }
                    else
                    {
                        _waitingTimer -= _elapsed;
                    }
                    break;

                case(StreakerState.Running):

                    // While moving, the budget is cut again below, so each moving frame removes
                    // twice the elapsed time: a 12000 ms budget at 16 ms frames lasts 375 frames,
                    // about 6 s.
                    _sleepingTimer -= _elapsed;
                    _animationTimer -= _elapsed;

                    if (_animationTimer <= 0)
                    {
                        // Running frames swap every 150 ms; coming from Idle or Sleeping, the
                        // first swap picks Running2.
                        _animationTimer = 150;
                        if (_animation == StreakerAnimation.Running2)
                            _animation = StreakerAnimation.Running1;
                        else
                            _animation = StreakerAnimation.Running2;
                    }

                    // When the budget runs out before the nap, it falls asleep where it stands,
                    // even short of the ball, and the chase resumes afterwards.
                    if (_sleepingTimer > 0 || _slept)
                    {
                        _sleepingTimer -= _elapsed;

                        if (!_reachedBall)
                            _heading = _game.getBall().getGamePositionVector();

                        bool moved = false;
                        // An axis moves only when more than 3 units off, so it stops within 3
                        // units of the target; both axes can step in one frame, giving diagonal
                        // moves.
                        if ((_gPosition.X - _heading.X) > STREAKER_SPEED)                // heading to the left
                        {
                            _gPosition.X -= STREAKER_SPEED;
                            _facingLeft = true;
                            moved = true;
                        }
                        else if((_heading.X - _gPosition.X) > STREAKER_SPEED)            // heading to the right
                        {
                            _gPosition.X += STREAKER_SPEED;
                            _facingLeft = false;
                            moved = true;
                        }

                        if ((_gPosition.Y - _heading.Y) > STREAKER_SPEED)               // heading up
                        {
                            _gPosition.Y -= STREAKER_SPEED;
                            moved = true;
                        }
                        else if ((_heading.Y - _gPosition.Y) > STREAKER_SPEED)          // heading down
                        {
                            _gPosition.Y += STREAKER_SPEED;
                            moved = true;
                        }

                        // No movement means both axes are already within 3 units of the heading.
                        if (!moved && !_reachedBall)                                    // decides destination after get the ball
                        {
                            _reachedBall = true;
                            int xpos = GameConstants.RandomGenerator.Next(0, GameConstants.FIELD_WIDTH);       // random x coordinate
                            _heading = new Vector2(xpos, GameConstants.S1_ZONE.Y + 128);   // top edge of the field
                        }
                        else if (!moved && _reachedBall)
                        {
                            // Draw skips InJail, so the streaker vanishes once it reaches the top
                            // target.
                            _state = StreakerState.InJail;                              // field -> jail
                        }
                    }
                    else
                    {
                        // Reset to 0 so Sleeping counts up from zero to STREAKER_SLEEP_TIME, a nap
                        // of 10000 ms.
                        _sleepingTimer = 0;
                        _state = StreakerState.Sleeping;
                    }
                    break;

                case(StreakerState.Sleeping):
                    _animation = StreakerAnimation.Sleeping;

                    if (_sleepingTimer < STREAKER_SLEEP_TIME)
                    {
                        // Example: a total of 140 plus a 16 ms frame gives 156, and 156 % 150 = 6
                        // is below 16, so this frame flips.
                        _sleepingTimer += _elapsed;

                        // Flips each time the running total passes a multiple of 150, every
                        // 150 ms as the running frames do.
                        if (_sleepingTimer % 150 < _elapsed)
                        {
                            if (_sleepingAnimation == 0)
                                _sleepingAnimation = 1;
                            else
                                _sleepingAnimation = 0;
                        }
                    }
                    else
                    {
                        // The timer is left at about 10000, so running resumes with it positive;
                        // _slept stops a second nap once that runs out.
                        _slept = true;
                        _state = StreakerState.Running;
                    }
                    break;

                case(StreakerState.InJail):
                    break;
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn before entry or after leaving the field.
            if (_state != StreakerState.InJail && _state != StreakerState.Waiting)
            {
                _batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                _batch.Draw(_streakerTexture,
                            getDestRect(),
                            getSourceRect(),
                            Color.White,
                            0.0f,
                            new Vector2(0, 0),
                            _facingLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None,
                            0.0f);

                if (_state == StreakerState.Sleeping)
                {
                    // The same two layers as sleeping players: the row 0 zzz follows facing, the
                    // dream row is never flipped.
                    _batch.Draw(_game.getPlayerManager().getDreamsTexture(),
                                getDestRect(),
                                new Rectangle(getSleepAnimation() * 64, 0, 64, 64),      // white zzz
                                Color.White,
                                0.0f,
                                new Vector2(0, 0),
                                _facingLeft ? SpriteEffects.FlipHorizontally : SpriteEffects.None,
                                0.0f);

                    _batch.Draw(_game.getPlayerManager().getDreamsTexture(),
                                getDestRect(),
                                new Rectangle(getSleepAnimation() * 64, _dream * 64, 64, 64),      // randomized:  zzz, poop, player, ball
                                Color.White,
                                0.0f,
                                new Vector2(0, 0),
                                SpriteEffects.None,
                                0.0f);
                }
                _batch.End();
            }
            base.Draw(gameTime);
        }

        // Make the Streaker wait for a random amount of time - 1 to 4 minutes
        private void initTimer()
        {
            // Next's upper bound is exclusive, so the wait is 60000 to 239999 ms.
            _waitingTimer = GameConstants.RandomGenerator.Next(60000, 240000);
            _state = StreakerState.Waiting;
            _animation = StreakerAnimation.Idle;
        }

        private void initSleepingTimer()
        {
            // Gives 10000 to 14999 ms of run budget before the nap.
            _sleepingTimer = GameConstants.RandomGenerator.Next(STREAKER_SLEEP_TIME, 15000);
        }

        protected override void LoadContent()
        {
            _streakerTexture = _game.Content.Load<Texture2D>(@"textures\streaker");
            _batch = new SpriteBatch(_game.GraphicsDevice);
            base.LoadContent();
        }

        private Rectangle getDestRect()
        {
            // World position minus camera offset, drawn at 64 by 64.
            return new Rectangle((int)_gPosition.X - _game.getField().getCameraPositionX(),
                                 (int)_gPosition.Y - _game.getField().getCameraPositionY(), 64, 64);
        }

        private Rectangle getSourceRect()
        {
            return new Rectangle(((int)_animation % 3) * 64,             // Animation id on texture width
                                 ((int)_animation / 3) * 64,             // Animation id on texture height
                                  64, 64);
        }

        public Rectangle getCollisionRectangle()
        {
            // World coordinates, not camera-adjusted: at (1000, 500) the box spans x 1020 to 1064
            // and y 540 to 604, reaching 40 below the drawn sprite's bottom.
            return new Rectangle((int)_gPosition.X + 20, (int)_gPosition.Y + 40, 44, 64);
        }

        private int getSleepAnimation() { return _sleepingAnimation; }
        /// <summary>
        /// True only during the nap.
        /// </summary>
        public Boolean isSleeping() { return _state == StreakerState.Sleeping; }
    }
}
