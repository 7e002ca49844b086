/*
 * Runs one footballer as a per-frame state machine that picks sprite frames, moves the player by
 * arrow keys or toward an assigned heading, and lets players doze off, wake and be punched awake.
 * Every reach into the game, ball, other players, keyboard and audio goes through the shared
 * PlayerManager, and the ball changes hands through setPlayerOwnership calls made here on pickup,
 * kick, pass, punch and falling asleep. The kick, pass and boost handlers change state, speed or
 * the ball at once. The frame steps that follow run in later Update calls, which use _elapsedTime
 * as their clock and zero it at each step. Human control moves between teammates through
 * setPlayerControlled, which also changes a goalie's speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Linq;

namespace SoccerRush
{
    public class Player
    {
        /// <summary>
        /// Animation values double as sprite-sheet cell indices: getSourceRect maps value n to
        /// column n % 3 and row n / 3, so reordering these names changes which cell is drawn.
        /// </summary>
        public enum Animation { Idle, Running1, Running2, Falling1, Falling2, Sleeping, Punching1, Punching2, Punching3, Kicking1, Kicking2, Standing};
        public enum PlayerState { Idle, Running, Falling, Sleeping, Punching, Kicking, Passing, Standing, Stunned, Cheering, Losing};
        /// <summary>
        /// Within this class only Goalie is treated specially, in speed, punch immunity, sprite
        /// rows and leaving the box; the other positions behave alike here.
        /// </summary>
        public enum PlayerType { Goalie, DefenceTop, DefenceBot, ForwardTop, ForwardMid, ForwardBot}

        /// <summary>
        /// A goalie runs at 5 while AI-driven and drops to the field-player value of 3 when
        /// human-controlled, through setPlayerControlled.
        /// </summary>
        private const int MAX_GOALIE_SPEED = 5;
        private const int MAX_PLAYER_SPEED = 3;
        private const int MAX_BOOST_SPEED = 1;
        /// <summary>
        /// Minimum gap between boosts, measured on _lastBoostTime in the units of elapsed; the
        /// boost itself lasts 2000 before checkBoostTimer removes it.
        /// </summary>
        private const int BOOST_INTERVAL = 7000;

        /// <summary>
        /// Random.Next excludes its upper bound, so _sleepTime (time awake before dozing) is drawn
        /// from 5000 to 29999 and _awakeTime (length of a sleep) from 3000 to 9999, both in the
        /// units of elapsed.
        /// </summary>
        private const Int32 SLEEP_RAND_MAX = 30000;
        private const Int32 SLEEP_RAND_MIN = 5000;
        private const Int32 AWAKE_RAND_MAX = 10000;
        private const Int32 AWAKE_RAND_MIN = 3000;

        private PlayerManager _manager;
        /// <summary>
        /// Top-left corner of the player in field coordinates; the draw position subtracts the
        /// camera, and every collision box below is built as an offset from this corner.
        /// </summary>
        private Vector2 _gPosition;
        /// <summary>
        /// _team picks teammates and the sprite column block, while _side picks the attacked net,
        /// the starting facing and who cheers at game over.
        /// </summary>
        private int _team;
        private int _side;
       
        private bool _facingLeft;
        /// <summary>
        /// Target point for AI steering in moveAndCheckCollision; steering is skipped unless both
        /// components are nonzero, so a zero component leaves an AI player standing.
        /// </summary>
        private Vector2 _heading;
        /// <summary>
        /// Zero means not yet chosen; getAimingDistance draws it on its first call and keeps it.
        /// </summary>
        private int _aimingDistance = 0;
        private bool _playerControlled = false;

        /// <summary>
        /// Shared clock for the current state: timed states compare it to 150 (Stunned to 500) and
        /// zero it at each step. setState also zeroes it, but direct assignments to _state leave it
        /// running.
        /// </summary>
        private float _elapsedTime;
        /// <summary>
        /// Awake time counted toward _sleepTime; it grows during GamePlay and GameOver and is
        /// zeroed during OutOfPlay and when the player starts to fall asleep.
        /// </summary>
        private float _elapsedTimeToSleep;
        private float _sleepTime;
        private float _awakeTime;
        private float _passTimer;
        private float _boostTimer;
        /// <summary>
        /// Starting at BOOST_INTERVAL makes the first boost available immediately.
        /// </summary>
        private float _lastBoostTime = BOOST_INTERVAL;

        /// <summary>
        /// Raised on a receiver by notifyIncomingPass and lowered by checkPassTimer 2000 later.
        /// </summary>
        private bool _incomingPass = false;
        private bool _isBoosting = false;

        /// <summary>
        /// Drawn from 1 to 3 each time a fall ends in sleep; read through getDream.
        /// </summary>
        private int _dream;
        /// <summary>
        /// Step in pixels per frame on each axis; a boost adds one and resetBoost removes it,
        /// guarded by _isBoosting so the two stay paired.
        /// </summary>
        private int _speed;
        /// <summary>
        /// Codes for the last blocked direction, written by undoHorizontalMove and
        /// undoVerticalMove. Each is reset to COLLISION_NONE only when the player moves on that
        /// axis, so the last value is kept while the player makes no move on that axis.
        /// </summary>
        private int _hCollision = GameConstants.COLLISION_NONE;
        private int _vCollision = GameConstants.COLLISION_NONE;
        /// <summary>
        /// Flips between 0 and 1 while asleep to alternate the sleeping frame.
        /// </summary>
        private int _sleepingAnimation;

        /// <summary>
        /// Cues returned by PlayIfNotPlaying are kept and handed back on the next call, so a woosh
        /// or fall sound already playing is not started again.
        /// </summary>
        private Cue _wooshCue;
        private Cue _fallCue;
        private PlayerState _state;
        private Animation _animation;
        
        private PlayerType _playerType;

        public Player(int x, int y, int team, PlayerType type, int side, PlayerManager manager)
        {
            _state = PlayerState.Idle;
            _gPosition = new Vector2(x, y);
            _team = team;
            _side = side;
            _playerType = type;

            // Goalies start at the faster AI speed; setPlayerControlled lowers it while a human
            // drives them.
            if (type == PlayerType.Goalie)
            {
                _speed = MAX_GOALIE_SPEED;
            }
            else
            {
                _speed = MAX_PLAYER_SPEED;
            }

            // Drawn per player, so dozing times differ across the field; wakieWakie and
            // forceWakeUp redraw both values later.
            _sleepTime = GameConstants.RandomGenerator.Next(SLEEP_RAND_MIN, SLEEP_RAND_MAX);
            _awakeTime = GameConstants.RandomGenerator.Next(AWAKE_RAND_MIN, AWAKE_RAND_MAX);
            
            // Left-side players start facing right and right-side players start facing left.
            if (_side == GameConstants.SIDE_LEFT)
            {
                _facingLeft = false;
            }
            else
            {
                _facingLeft = true;
            }

            _manager = manager;
        }

        //update the game based on keyboard input and location of the ball
        public void Update(float elapsed)
        {
            // Added before any state logic runs, so every case below sees this frame's time.
            _elapsedTime += elapsed;

            //update the sleep counter depending on the game state
            if (_manager.getGame().getGameState().getState() == GameState.State.GamePlay)
            {
                // OutOfPlay zeroes the counter, so each player has its full _sleepTime again when
                // play resumes; game states not listed here leave the counter untouched.
                _elapsedTimeToSleep += elapsed;
            }
            else if (_manager.getGame().getGameState().getState() == GameState.State.OutOfPlay)
            {
                _elapsedTimeToSleep = 0;
            }
            else if(_manager.getGame().getGameState().getState() == GameState.State.GameOver)
            {
                // The counter still runs after the game ends, but sleepingTime only acts in
                // GamePlay, so nobody new falls asleep. Every frame the branches below overwrite
                // any state other than Sleeping by comparing the scores with _side. For example,
                // with LScore 2 and RScore 1, left players turn Cheering and right players turn
                // Losing.
                _elapsedTimeToSleep += elapsed;

                if (_manager.getGame().getGameState().getLScore() > _manager.getGame().getGameState().getRScore())
                {
                    if (_side == GameConstants.SIDE_LEFT)
                    {
                        //change cheering animation if only randomly awake
                        if (_state == PlayerState.Sleeping)
                        {
                            // do nothing, remain asleep.
                        }
                        else
                        {
                            _state = PlayerState.Cheering;
                        }

                    }
                    else
                    {
                        //change loser animation if only randomly awake
                        if (_state == PlayerState.Sleeping)
                        {
                            // do nothing, remain asleep.
                        }
                        else
                        {
                            _state = PlayerState.Losing;
                        }
                    }

                }
                else if (_manager.getGame().getGameState().getLScore() < _manager.getGame().getGameState().getRScore())
                {
                    // cheering / being sad
                    if (_side == GameConstants.SIDE_RIGHT)
                    {
                        //change cheering animation if only randomly awake
                        if (_state == PlayerState.Sleeping)
                        {
                            // do nothing, remain asleep.
                        }
                        else
                        {
                            _state = PlayerState.Cheering;
                        }
                    }
                    else
                    {
                        //change loser animation if only randomly awake
                        if (_state == PlayerState.Sleeping)
                        {
                            // do nothing, remain asleep.
                        }
                        else
                        {
                            _state = PlayerState.Losing;
                        }
                    }
                }
                else
                {
                    // stand normally

                    //change idle animation if only randomly awake
                    if (_state == PlayerState.Sleeping)
                    {
                        // do nothing, remain asleep.
                    }
                    else
                    {
                        // A tie puts every awake player into Idle.
                        _state = PlayerState.Idle;
                    }
                }
            }

            // All three timers run every frame whatever the state. The two checks then lower the
            // pass flag and end a boost once 2000 has passed.
            _lastBoostTime += elapsed;
            _passTimer += elapsed;
            _boostTimer += elapsed;

            checkPassTimer();
           checkBoostTimer();
            

            //get keystate
            bool up = false;
            // Keys stay false for AI players and in other game states, so those players move only
            // by _heading.
            bool down = false;
            bool left = false;
            bool right = false;

            // Only the human-controlled player reads the keyboard, and only during GamePlay;
            // several arrows may be held at once, giving diagonal steps.
            if (_playerControlled && _manager.getGame().getGameState().getState() == GameState.State.GamePlay)
            {
                up = _manager.getGame().getKeyboardHandler().getKeyboardState().IsKeyDown(Keys.Up);
                down = _manager.getGame().getKeyboardHandler().getKeyboardState().IsKeyDown(Keys.Down);
                left = _manager.getGame().getKeyboardHandler().getKeyboardState().IsKeyDown(Keys.Left);
                right = _manager.getGame().getKeyboardHandler().getKeyboardState().IsKeyDown(Keys.Right);
            }
            else if (_playerControlled && _manager.getGame().getGameState().getState() == GameState.State.OutOfPlay)
            {
                // During OutOfPlay the arrows only turn the player. Right is read last, so holding
                // both leaves it facing right.
                left = _manager.getGame().getKeyboardHandler().getKeyboardState().IsKeyDown(Keys.Left);
                if(left)
                {
                    setFacingLeft(true);
                }

                right = _manager.getGame().getKeyboardHandler().getKeyboardState().IsKeyDown(Keys.Right);
                if(right)
                {
                    setFacingLeft(false);
                }

                // Clearing both keeps the Idle case below from starting a run or a move while play
                // is stopped.
                left = right = false;
            }
            
            //update animation
            switch (_state)
            {
                // Idle checks for the ball first. A key press then switches to Running, with the
                // step itself taken next frame. Otherwise moveAndCheckCollision steers an AI
                // player toward _heading, which may switch it to Running.
                case PlayerState.Idle:
                    _animation = Animation.Idle;

                    checkCollisionBall();

                    //standing animation

                    if (_playerControlled && (up || down || left || right))
                    {
                        _state = PlayerState.Running;
                    }
                    else
                    {
                        moveAndCheckCollision();
                    }

                    // Set on every Idle frame, so an AI player's facing from movement is replaced
                    // here by the fixed direction for its side.
                    if (!_playerControlled)
                    {
                        //face net unitl we have the ball
                        _facingLeft = _side == GameConstants.SIDE_RIGHT;
                    }

                    //count down to falling asleep
                    sleepingTime(_sleepTime - _elapsedTimeToSleep);

                    break;
                // Stunned lasts 500 counted from setState, which zeroes _elapsedTime; there is no
                // movement and no sleep countdown meanwhile.
                case PlayerState.Stunned:

                    if(_elapsedTime >= 500)
                    {
                        _state = PlayerState.Idle;
                    }

                    break;
                case PlayerState.Running:
                    
                    // The human player moves by keys and drops back to Idle when all keys are
                    // released, while AI players keep following _heading.
                    if (_playerControlled)
                    {
                        //move booted on keystate to allow diagnol movement
                        moveAndCheckCollision(up, down, left, right);

                        if (!up && !down && !left && !right)
                        {
                            _state = PlayerState.Idle;
                        }
                    }
                    else
                    {
                        moveAndCheckCollision();
                    }
                    
                    // Frames alternate every 150, and entering from any other animation starts at
                    // Running2. For example, 150 after leaving Idle the frame is Running2 and at
                    // 300 it is Running1.
                    if (_elapsedTime >= 150)
                    {
                        _elapsedTime = 0;

                        //animate person to give appearance of running
                        switch (_animation)
                        {
                            case Animation.Running1:
                                _animation = Animation.Running2;
                                break;
                            case Animation.Running2:
                                _animation = Animation.Running1;
                                break;
                            default:
                                _animation = Animation.Running2;
                                break;

                        }
                    }

                    // The pickup test runs after the move, so the new position is what counts.
                    checkCollisionBall();

                    //count down to falling asleep
                    sleepingTime(_sleepTime - _elapsedTimeToSleep); 

                    break;

                // The first 150 tick shows Kicking1 and plays the kick sound, and the second shows
                // Kicking2 and returns to Idle. handleKickEvent sets _state without zeroing
                // _elapsedTime, so the first tick can come sooner than 150.
                case PlayerState.Kicking:

                    if (_elapsedTime >= 150)
                    {
                        _elapsedTime = 0;

                        switch (_animation)
                        {
                            case Animation.Kicking1:
                                _animation = Animation.Kicking2;
                                //revert to idle after the kick has completed
                                _state = PlayerState.Idle;
                                break;
                            default:
                                _animation = Animation.Kicking1;
                                _manager.getGame().getAudioManager().Play("Kick");
                                break;

                        }
                    }

                    break;

                // Passing runs the same two-tick sequence and sound as Kicking.
                case PlayerState.Passing:

                    if (_elapsedTime >= 150)
                    {
                        _elapsedTime = 0;

                        switch (_animation)
                        {
                            case Animation.Kicking1:
                                _animation = Animation.Kicking2;
                                //revert to idle after the kick has completed
                                _state = PlayerState.Idle;
                                break;
                            default:
                                _animation = Animation.Kicking1;
                                _manager.getGame().getAudioManager().Play("Kick");
                                break;

                        }
                    }

                    break;
                // Falling takes three ticks of 150: Falling1, with the fall sound only while the
                // player is on screen, then Falling2, then the Sleeping frame with a new dream.
                // _elapsedTime is zeroed on that last tick, so the sleep is timed from the moment
                // the fall ends.
                case PlayerState.Falling:


                    if (_elapsedTime >= 150)
                    {
                        _elapsedTime = 0;

                        switch (_animation)
                        {
                            case Animation.Falling1:
                                _animation = Animation.Falling2;
                                break;
                            case Animation.Falling2:
                                _animation = Animation.Sleeping;
                                _dream = GameConstants.RandomGenerator.Next(1, 4);
                                _state = PlayerState.Sleeping;
                                break;
                            default:
                                _animation = Animation.Falling1;

                                if (checkIfDrawn())
                                {
                                    _fallCue = _manager.getGame().getAudioManager().PlayIfNotPlaying("Fall", _fallCue);
                                }
                                break;
                        }
                    }
                    
                    break;
                // Sleeping ends through wakieWakie once _elapsedTime exceeds _awakeTime, or
                // earlier through forceWakeUp when punched; the player neither moves nor checks
                // the ball meanwhile.
                case PlayerState.Sleeping:

                    // The frame flips each time the total passes a multiple of 150. This case
                    // never resets _elapsedTime, so it keeps growing from when the fall ended.
                    if (_elapsedTime % 150 < elapsed)
                    {
                        // Example with frames of 16: the total goes from 144 to 160, 160 % 150 =
                        // 10 is below 16, so the frame flips once, in the frame that crossed 150.
                        if (_sleepingAnimation == 0)
                        {
                            _sleepingAnimation = 1;
                        }
                        else
                        {
                            _sleepingAnimation = 0;
                        }
                    }

                    //count down to wakeup
                    wakieWakie(_awakeTime - _elapsedTime);

                    break;
                // Punching lets the human player keep moving by keys, while AI players steer by
                // _heading. The first tick jumps straight to Punching2, so Punching1 is not shown
                // here. The hit test runs on the Punching3 tick, and the tick after that returns
                // to Idle.
                case PlayerState.Punching:

                    moveAndCheckCollision(up, down, left, right);

                    if (_elapsedTime >= 150)
                    {
                        _elapsedTime = 0;

                        switch (_animation)
                        {
                            case Animation.Punching2:
                                _animation = Animation.Punching3;

                                checkPunchCollision(); //check for punch collision late so that the animation occurs before the player bounces away
                                break;
                            case Animation.Punching3:
                                _state = PlayerState.Idle;

                                break;
                            default:
                                _animation = Animation.Punching2;

                                break;
                        }
                    }

                    break;
                // After waking, the Sleeping frame stays until the first tick, then Standing shows
                // for one tick before Idle.
                case PlayerState.Standing:

                    if (_elapsedTime >= 150)
                    {
                        _elapsedTime = 0;

                        switch (_animation)
                        {
                            case Animation.Standing:
                                _animation = Animation.Idle;
                                _state = PlayerState.Idle;
                                break;
                            default:
                                _animation = Animation.Standing;

                                break;
                        }
                    }                   
                    break;
                // Two punching frames alternate every 150. The sleep countdown below only acts
                // during GamePlay, so it changes nothing once GameOver has set this state.
                case PlayerState.Cheering:

                    if (_elapsedTime >= 150)
                    {
                        _elapsedTime = 0;

                        switch (_animation)
                        {
                            case Animation.Punching1:
                                _animation = Animation.Punching2;
                                break;
                            case Animation.Punching2:
                                _animation = Animation.Punching1;
                                break;
                            default:
                                _animation = Animation.Punching1;
                                break;
                        }
                    }

                    //count down to falling asleep
                    sleepingTime(_sleepTime - _elapsedTimeToSleep); 

                    break;
                // Losing shows the Idle frame, and its sleep countdown likewise does nothing
                // outside GamePlay.
                case PlayerState.Losing:

                    _animation = Animation.Idle;

                    //count down to falling asleep
                    sleepingTime(_sleepTime - _elapsedTimeToSleep); 

                    break;
            }
        }

        //moves the ball to the closest teamate in the direction specified by the boolean
        public void passTheBall(bool up, bool down, bool left, bool right)
        {
            Player[] p = _manager.getPlayers();
            Player nearby = null;

            Vector2 bheading = new Vector2();

            // Assigned directly, so _elapsedTime keeps its value and the first Passing tick may
            // come early.
            _state = PlayerState.Passing;

            // The branches are tested in order: up-left, up-right, down-right, down-left, left,
            // right. Facing stands in when no horizontal key is held. The last two branches
            // between them cover every case, so bheading is always set. Candidates are awake
            // teammates inside the chosen quadrant, goalies included.
            if (up && (left || _facingLeft))
            {
                for (int i = p.Length - 1; i >= 0; i--)
                {
                    if (p[i] != null && p[i] != this && p[i].getTeam() == _team && p[i].getGamePositionVector().X <= getGamePositionVector().X && p[i].getGamePositionVector().Y <= getGamePositionVector().Y && p[i].getState() != PlayerState.Sleeping)
                    {
                        // Strict < keeps the first player found on a tie, and the scan runs from
                        // the last index down, so the higher index wins.
                        if ((nearby != null && calcDistanceFromPlayer(p[i]) < calcDistanceFromPlayer(nearby)) || nearby == null)
                        {
                            nearby = p[i];
                        }
                    }
                }

                if (nearby == null)
                {
                    // With no teammate in that quadrant the ball goes to a fixed field point, and
                    // no receiver is flagged.
                    bheading = GameConstants.POS_FIELD_TOPLEFT;
                }
                else
                {
                    // The target is the receiver's corner shifted by (32, 48), the same offset in
                    // every branch.
                    bheading = new Vector2(nearby.getGamePositionVector().X + 32, nearby.getGamePositionVector().Y + 48);
                }
            }
            else if (up && (right || !_facingLeft))
            {
                for (int i = p.Length - 1; i >= 0; i--)
                {
                    // The up-right branch needs X strictly greater but allows equal Y.
                    if (p[i] != null && p[i] != this && p[i].getTeam() == _team && p[i].getGamePositionVector().X > getGamePositionVector().X && p[i].getGamePositionVector().Y <= getGamePositionVector().Y && p[i].getState() != PlayerState.Sleeping)
                    {
                        if ((nearby != null && calcDistanceFromPlayer(p[i]) < calcDistanceFromPlayer(nearby)) || nearby == null)
                        {
                            nearby = p[i];
                        }
                    }
                }

                if (nearby == null)
                {
                    bheading = GameConstants.POS_FIELD_TOPRIGHT;
                }
                else
                {
                    // Example: a passer at (500, 300) holds up while facing right. Teammates at
                    // (600, 250), distance 111, and (520, 100), distance 201, both qualify. The
                    // first wins, and the ball heads for (632, 298).
                    bheading = new Vector2(nearby.getGamePositionVector().X + 32, nearby.getGamePositionVector().Y + 48);
                }
            }
            else if (down && (right || !_facingLeft))
            {
                for (int i = p.Length - 1; i >= 0; i--)
                {
                    // Down-right allows equal Y, so a teammate level with the passer fits this
                    // quadrant as well as both up quadrants.
                    if (p[i] != null && p[i] != this && p[i].getTeam() == _team && p[i].getGamePositionVector().X > getGamePositionVector().X && p[i].getGamePositionVector().Y >= getGamePositionVector().Y && p[i].getState() != PlayerState.Sleeping)
                    {
                        if ((nearby != null && calcDistanceFromPlayer(p[i]) < calcDistanceFromPlayer(nearby)) || nearby == null)
                        {
                            nearby = p[i];
                        }
                    }
                }

                if (nearby == null)
                {
                    bheading = GameConstants.POS_FIELD_BOTRIGHT;
                }
                else
                {
                    bheading = new Vector2(nearby.getGamePositionVector().X + 32, nearby.getGamePositionVector().Y + 48);
                }
            }
            else if (down && (left || _facingLeft))
            {
                for (int i = p.Length - 1; i >= 0; i--)
                {
                    // Here Y must be strictly greater, so a teammate at exactly the passer's
                    // height never qualifies for down-left.
                    if (p[i] != null && p[i] != this && p[i].getTeam() == _team && p[i].getGamePositionVector().X <= getGamePositionVector().X && p[i].getGamePositionVector().Y > getGamePositionVector().Y && p[i].getState() != PlayerState.Sleeping)
                    {
                        if ((nearby != null && calcDistanceFromPlayer(p[i]) < calcDistanceFromPlayer(nearby)) || nearby == null)
                        {
                            nearby = p[i];
                        }
                    }
                }

                if (nearby == null)
                {
                    bheading = GameConstants.POS_FIELD_BOTLEFT;
                }
                else
                {
                    bheading = new Vector2(nearby.getGamePositionVector().X + 32, nearby.getGamePositionVector().Y + 48);
                }
            }
            else if (left || _facingLeft)
            {
                for (int i = p.Length - 1; i >= 0; i--)
                {
                    // The pure horizontal branches ignore Y, so any teammate on that side
                    // qualifies. A teammate at the same X qualifies for both left and right.
                    if (p[i] != null && p[i] != this && p[i].getTeam() == _team && p[i].getGamePositionVector().X <= getGamePositionVector().X && p[i].getState() != PlayerState.Sleeping)
                    {
                        if ((nearby != null && calcDistanceFromPlayer(p[i]) < calcDistanceFromPlayer(nearby)) || nearby == null)
                        {
                            nearby = p[i];
                        }
                    }
                }

                if (nearby == null)
                {
                    bheading = GameConstants.POS_LEFTNET_MIDDLE;
                }
                else
                {
                    bheading = new Vector2(nearby.getGamePositionVector().X + 32, nearby.getGamePositionVector().Y + 48);
                }
            }
            else if (right || !_facingLeft)
            {
                for (int i = p.Length - 1; i >= 0; i--)
                {
                    if (p[i] != null && p[i] != this && p[i].getTeam() == _team && p[i].getGamePositionVector().X >= getGamePositionVector().X && p[i].getState() != PlayerState.Sleeping)
                    {
                        if ((nearby != null && calcDistanceFromPlayer(p[i]) < calcDistanceFromPlayer(nearby)) || nearby == null)
                        {
                            nearby = p[i];
                        }
                    }
                }

                if (nearby == null)
                {
                    bheading = GameConstants.POS_RIGHTNET_MIDDLE;
                }
                else
                {
                    bheading = new Vector2(nearby.getGamePositionVector().X + 32, nearby.getGamePositionVector().Y + 48);
                }
            }
            
            // Only a real receiver is flagged; passes to a fixed point flag nobody.
            if (nearby != null)
            {
                nearby.notifyIncomingPass();
            }

            // The heading is set before ownership is cleared, which frees the ball. Human control
            // does not move to the receiver here.
            _manager.getGame().getBall().setHeading(bheading);
            _manager.getGame().getBall().setPlayerOwnership(null);
        }

        //bounces the ball to a random point on the field in the direction requested by the boolean
        private void kickTheBall(bool up, bool down, bool left, bool right)
        {

            // Left-side players aim at the right net's top, bottom or middle once past X 1152.
            // Otherwise they send the ball to a right field corner, or to the right net middle
            // when no vertical key is held. Right-side players mirror this below X 1152.
            if (_side == GameConstants.SIDE_LEFT)
            {
                if (getGamePositionX() > 1152)
                {
                    if (up)
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_RIGHTNET_TOP);
                    }
                    else if (down)
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_RIGHTNET_BOT);
                    }
                    else
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_RIGHTNET_MIDDLE);
                    }
                }
                else
                {
                    if (up)
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_FIELD_TOPRIGHT);
                    }
                    else if (down)
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_FIELD_BOTRIGHT);
                    }
                    else
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_RIGHTNET_MIDDLE);
                    }
                }
            }
            else if(_side == GameConstants.SIDE_RIGHT)
            {
                if (getGamePositionX() < 1152)
                {
                    if (up)
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_LEFTNET_TOP);

                    }
                    else if (down)
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_LEFTNET_BOT);
                    }
                    else
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_LEFTNET_MIDDLE);
                    }
                }
                else
                {
                    if (up)
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_FIELD_TOPLEFT);
                    }
                    else if (down)
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_FIELD_BOTLEFT);
                    }
                    else
                    {
                        _manager.getGame().getBall().setHeading(GameConstants.POS_LEFTNET_MIDDLE);
                    }
                }
            }

            // Ownership is dropped even if _side matched neither branch, and in that case the ball
            // keeps its previous heading.
            _manager.getGame().getBall().setPlayerOwnership(null);
        }

        //counts down towards sleep time to check if they should fall asleep
        public void sleepingTime(float time)
        {
            // time is _sleepTime minus _elapsedTimeToSleep, and it only acts during GamePlay.
            // Example: with _sleepTime 12000 and a counter of 12016, time is -16, so the player
            // starts Falling.
            if ((time < 0) && (_manager.getGame().getGameState().getState() == GameState.State.GamePlay))
            {
                _state = PlayerState.Falling;
                // A carrier who dozes off drops the ball at speed 3 in a random direction from 0
                // to 359 degrees.
                if (_manager.getGame().getBall().getOwner() == this)
                {
                    _manager.getGame().getBall().setPlayerOwnership(null);
                    _manager.getGame().getBall().setVelocityAndHeadingByAngle(MathHelper.ToRadians(GameConstants.RandomGenerator.Next(0, 360)), 3);
                }

                // Zeroing here makes the next awake countdown start fresh after waking.
                _elapsedTimeToSleep = 0;
            }
        }

        //counts down to wakeup time to check if the player should wake
        public void wakieWakie(float time)
        {
            // Negative once _elapsedTime, counted from the end of the fall, exceeds _awakeTime.
            // Waking goes through Standing to Idle, and both limits are redrawn for the next
            // cycle.
            if (time < 0)
            {
                _state = PlayerState.Standing;
                _sleepTime = GameConstants.RandomGenerator.Next(SLEEP_RAND_MIN, SLEEP_RAND_MAX);
                _awakeTime = GameConstants.RandomGenerator.Next(AWAKE_RAND_MIN, AWAKE_RAND_MAX);
            }
        }

        //forces the player to here side awake. (is punched)
        public void forceWakeUp()
        {
            // Only a sleeping player changes state, but both limits are redrawn on every call.
            if(_state == PlayerState.Sleeping)
            {
                _state = PlayerState.Standing;
            }

            _sleepTime = GameConstants.RandomGenerator.Next(SLEEP_RAND_MIN, SLEEP_RAND_MAX);
            _awakeTime = GameConstants.RandomGenerator.Next(AWAKE_RAND_MIN, AWAKE_RAND_MAX);
        }

        //checks if player has punched somone awake
        public void checkPunchCollision()
        {
            Rectangle playerPunchRect;
            Rectangle playerHitRect;

            Player[] p = _manager.getPlayers();
            // The fist box is 14 by 22 and sits ten pixels below the top, at 14 from the left edge
            // when facing left and at 36 when facing right.
            if (_facingLeft)
            {
                playerPunchRect = new Rectangle(getGamePositionX() + 14, getGamePositionY() + 10, 14, 22);
            }
            else
            {
                playerPunchRect = new Rectangle(getGamePositionX() + 36, getGamePositionY() + 10, 14, 22);
            }

            //check any sleeping players
            for (int i = p.Length - 1; i >= 0; i--)
            {
                // Sleepers are hit on a low 46 by 22 box starting 36 down. The first sleeper hit
                // is woken and the method returns, so one punch wakes at most one player.
                if ((p[i] != null) && (!p[i].Equals(this)) && (p[i]._state == PlayerState.Sleeping))
                {
                    if (p[i]._facingLeft)
                    {
                        playerHitRect = new Rectangle(p[i].getGamePositionX() + 4, p[i].getGamePositionY() + 36, 46, 22);
                    }
                    else
                    {
                        playerHitRect = new Rectangle(p[i].getGamePositionX() + 10, p[i].getGamePositionY() + 36, 46, 22);
                    }

                    if (playerPunchRect.Intersects(playerHitRect))
                    {
                        if (checkIfDrawn())
                        {
                            _manager.getGame().getAudioManager().Play("Punch");
                        }

                        p[i].forceWakeUp();
                        return;
                    }
                    else
                    {
                        // A miss on a sleeper plays the woosh for the human player. Because the
                        // cue is kept, several misses in this loop do not stack the sound.
                        if (_playerControlled)
                        {
                            _wooshCue = _manager.getGame().getAudioManager().PlayIfNotPlaying("Woosh", _wooshCue);
                        }
                    }
                }
                else if(p[i] != null && !(p[i].Equals(this)))
                {
                    // Awake players are hit on a 48 by 52 body box.
                    playerHitRect = new Rectangle(p[i].getGamePositionX() + 16, p[i].getGamePositionY() + 8, 48, 52);

                    // Hitting the ball carrier, never a goalie, always plays the punch sound,
                    // knocks the ball loose at speed 3 and stuns the carrier, then stops the scan.
                    if(playerPunchRect.Intersects(playerHitRect) && _manager.getGame().getBall().getOwner() == p[i] && p[i]._playerType != PlayerType.Goalie)
                    {
                        _manager.getGame().getAudioManager().Play("Punch");

                        _manager.getGame().getBall().setPlayerOwnership(null);
                        if (p[i].isFacingLeft()) // to the side we are hitting from
                        {
                            // Random.Next excludes its upper bound, so the angle runs from 90 to
                            // 270 degrees here and from -90 to 89 in the other branch, depending
                            // on the carrier's facing.
                            double headingAngle = MathHelper.ToRadians(GameConstants.RandomGenerator.Next(90, 271));
                            _manager.getGame().getBall().setVelocityAndHeadingByAngle(headingAngle, 3);
                        }
                        else
                        {
                            double headingAngle = MathHelper.ToRadians(GameConstants.RandomGenerator.Next(-90, 90));
                            _manager.getGame().getBall().setVelocityAndHeadingByAngle(headingAngle, 3);
                        }

                        p[i].setState(PlayerState.Stunned);
                        return;
                    }
                    else if(playerPunchRect.Intersects(playerHitRect) && p[i]._playerType != PlayerType.Goalie)
                    {
                        if (checkIfDrawn())
                        {
                            _manager.getGame().getAudioManager().Play("Punch");
                        }

                        p[i].setState(PlayerState.Stunned);
                    }
                    else
                    {
                        if (_playerControlled)
                        {
                            _wooshCue = _manager.getGame().getAudioManager().PlayIfNotPlaying("Woosh", _wooshCue);
                        }
                    }
                }
            }
        }

        //calculates the distance from this player to the input player
        public int calcDistanceFromPlayer(Player player)
        {
            // Euclidean distance truncated toward zero: (0, 0) to (3, 4) gives 5 and to (1, 1)
            // gives 1, so near-equal distances often tie.
            return (int)Math.Sqrt(Math.Pow(player.getGamePositionVector().X - getGamePositionVector().X, 2) + Math.Pow(player.getGamePositionVector().Y - getGamePositionVector().Y, 2));
        }

        //determines the player on this team who is closest to the ball on their field
        public Player getClosestPlayerToBall()
        {
            Player[] p = _manager.getPlayers();
            Player closestPlayer = null;

            for (int i = p.Length - 1; i >= 0; i--)
            {
                if (p[i] != null)
                {
                    // Candidates are awake, non-goalie teammates other than this player.
                    if (p[i]._team == _team && !p[i].Equals(this) && p[i].getState() != PlayerState.Sleeping && p[i]._playerType != PlayerType.Goalie)
                    {
                        // With >=, a later-scanned candidate at equal distance replaces the
                        // current one, and since the scan runs downward, ties go to the lowest
                        // index.
                        if (closestPlayer == null || calcDistanceFromBall(closestPlayer) >= calcDistanceFromBall(p[i]))
                        {
                            closestPlayer = p[i];
                        }
                    }
                }
            }

            if (closestPlayer != null)
            {
                return closestPlayer;
            }

            // Falling back to this player means callers always get a player; handing control to it
            // keeps control where it was.
            return this;
        }

        //calculates the distance from this player to the ball
        public int calcDistanceFromBall(Player player)
        {
            // Measures the player passed in, not this one, against the ball's game position,
            // truncated like calcDistanceFromPlayer.
            return (int)Math.Sqrt(Math.Pow(player.getGamePositionVector().X - _manager.getGame().getBall().getGamePositionVector().X, 2) + Math.Pow(player.getGamePositionVector().Y - _manager.getGame().getBall().getGamePositionVector().Y, 2));
        }

        //determines the closest player on this team to the player
        public Player getNearestPlayer()
        {
            Player[] p = _manager.getPlayers();
            Player nearest = null;

            for (int i = p.Length - 1; i >= 0; i--)
            {
                if (p[i] != null)
                {
                    // Unlike getClosestPlayerToBall, sleepers and goalies count here, ties go to
                    // the lowest index through <=, and null is returned when there is no teammate.
                    if (p[i].getTeam() == _team && !p[i].Equals(this))
                    {
                        if (nearest != null && calcDistanceFromPlayer(p[i]) <= calcDistanceFromPlayer(nearest))
                        {
                            nearest = p[i];
                        }
                        else if(nearest == null)
                        {
                            nearest = p[i];
                        }
                    }
                }
            }

            return nearest;
        }
        
        //Moves the player around based on the current heading
        public void moveAndCheckCollision()
        {
            // With no keys passed, only heading-based steering can move the player, and that
            // applies only to AI players.
            moveAndCheckCollision(false, false, false, false);
        }

        //moves the player around based on keystate input
        public void moveAndCheckCollision(bool up, bool down, bool left, bool right)
        {
            Player[] p = _manager.getPlayers();
            // The body box is the sprite shrunk to PLAYER_WIDTH - 44 by PLAYER_HEIGHT - 30 and set
            // 44 right and 30 down from the corner, so it ends at the sprite's right and bottom
            // edges.
            int offSetX = 44;
            int offSetY = 30;
            Rectangle playerRect = new Rectangle(0, 0, GameConstants.PLAYER_WIDTH - offSetX, GameConstants.PLAYER_HEIGHT - offSetY);
            Rectangle otherPlayerRect = new Rectangle(0, 0, GameConstants.PLAYER_WIDTH - offSetX, GameConstants.PLAYER_HEIGHT - offSetY);

            // Steering needs both heading components to be nonzero. An axis moves only while the
            // target is at least MAX_PLAYER_SPEED away on it. Example: at (100, 200) heading for
            // (110, 199), dx is 10, so the player steps right, and dy is -1, so there is no
            // vertical step.
            if((!_playerControlled && _heading.X != 0) && _heading.Y != 0)
            {
                if(_heading.X - _gPosition.X >= MAX_PLAYER_SPEED)
                {
                    right = true;
                }
                else if(_gPosition.X - _heading.X >= MAX_PLAYER_SPEED)
                {
                    left = true;
                }

                if(_heading.Y - _gPosition.Y >= MAX_PLAYER_SPEED)
                {
                    down = true;
                }
                else if(_gPosition.Y - _heading.Y >= MAX_PLAYER_SPEED)
                {
                    up = true;
                }
            }

            // Left wins when both are set, and goalies keep their facing while moving.
            if (left)
            {
                _gPosition.X -= _speed;

                if (_playerType != PlayerType.Goalie)
                {
                    _facingLeft = true;
                }
            } 
            else if (right)
            {
                _gPosition.X += _speed;

                if(_playerType != PlayerType.Goalie)
                {
                    _facingLeft = false;
                }
            }

            // The horizontal and vertical steps are applied and tested separately. A blocked
            // horizontal step is undone while the vertical step can still go through, letting the
            // player slide along an obstacle.
            if(left || right)
            {
                playerRect.X = getGamePositionX() + offSetX;
                playerRect.Y = getGamePositionY() + offSetY;
                _hCollision = GameConstants.COLLISION_NONE;

                //see if we are colliding with a sleeping player
                if(_manager.getGame().getStreaker().isSleeping() && playerRect.Intersects(_manager.getGame().getStreaker().getCollisionRectangle()))
                {
                    // Blocking applies only in GamePlay; in other states players may overlap each
                    // other and the streaker. A sleeping streaker in the way skips the player test
                    // for that axis.
                    if (_manager.getGame().getGameState().getState() == GameState.State.GamePlay)
                    {
                        undoHorizontalMove(left, right, null);
                    }
                }
                else
                {
                    //test other players
                    if (_manager.getGame().getGameState().getState() == GameState.State.GamePlay)
                    {
                        for (int i = p.Length - 1; i >= 0; i--)
                        {
                            if (p[i] != null && !p[i].Equals(this))
                            {

                                otherPlayerRect.X = p[i].getGamePositionX() + offSetX;
                                otherPlayerRect.Y = p[i].getGamePositionY() + offSetY;
                                if (otherPlayerRect.Intersects(playerRect))
                                {
                                    //undo move
                                    undoHorizontalMove(left, right, p[i]);
                                    // Stopping at the first overlap undoes the step only once; the
                                    // ball ownership of that player alone decides the collision
                                    // code.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (up)
            {
                _gPosition.Y -= _speed;
            }
            else if (down)
            {
                _gPosition.Y += _speed;
            }

            if(up || down)
            {
                playerRect.X = getGamePositionX() + offSetX;
                playerRect.Y = getGamePositionY() + offSetY;
                _vCollision = GameConstants.COLLISION_NONE;

                //see if we are colliding with a sleeping player
                if (_manager.getGame().getStreaker().isSleeping() && playerRect.Intersects(_manager.getGame().getStreaker().getCollisionRectangle()))
                {
                    if (_manager.getGame().getGameState().getState() == GameState.State.GamePlay)
                    {
                        undoVerticalMove(up, down, null);
                    }
                }
                else
                {
                    //test other players
                    if (_manager.getGame().getGameState().getState() == GameState.State.GamePlay)
                    {
                        for (int i = p.Length - 1; i >= 0; i--)
                        {
                            if (p[i] != null && !p[i].Equals(this))
                            {
                                
                                otherPlayerRect.X = p[i].getGamePositionX() + offSetX;
                                otherPlayerRect.Y = p[i].getGamePositionY() + offSetY;
                                if (otherPlayerRect.Intersects(playerRect))
                                {
                                    //undo move

                                    undoVerticalMove(up, down, p[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Human players keep their state here. AI players become Running or Idle depending on
            // whether any direction was set, unless they are mid-punch.
            if (!_playerControlled && _state != PlayerState.Punching)
            {
                if (up || down || left || right)
                {
                    _state = PlayerState.Running;
                }
                else
                {
                    _state = PlayerState.Idle;
                }
            }

            // Runs after every move, whether it came from steering or from keys.
            checkJerkGoalie();
        }

        //cancels a vertical movement, pushed away from the collision
        private void undoVerticalMove(bool up, bool down, Player p)
        {
            // Reverses exactly one _speed step and records the blocked direction. The WBALL codes
            // mark a blocker who owns the ball; the streaker case passes null and so never gets
            // them.
            if (up)
            {
                _gPosition.Y += _speed;

                if (p != null && _manager.getGame().getBall().getOwner() == p)
                {
                    _vCollision = GameConstants.COLLISION_UP_WBALL;
                }
                else
                {
                    _vCollision = GameConstants.COLLISION_UP;
                }
            }
            else if (down)
            {
                _gPosition.Y -= _speed;

                if (p != null && _manager.getGame().getBall().getOwner() == p)
                {
                    _vCollision = GameConstants.COLLISION_DOWN_WBALL;
                }
                else
                {
                    _vCollision = GameConstants.COLLISION_DOWN;
                }
            }
        }

        //cancels a horizontal movement, pushed away from the collision
        private void undoHorizontalMove(bool left, bool right, Player p)
        {
            // Mirrors undoVerticalMove on the X axis, using the same WBALL rule.
            if (left)
            {
                _gPosition.X += _speed;

                if (p != null && _manager.getGame().getBall().getOwner() == p)
                {
                    _hCollision = GameConstants.COLLISION_LEFT_WBALL;
                }
                else
                {
                    _hCollision = GameConstants.COLLISION_LEFT;
                }
            }
            else if (right)
            {
                _gPosition.X -= _speed;

                if (p != null && _manager.getGame().getBall().getOwner() == p)
                {
                    _hCollision = GameConstants.COLLISION_RIGHT_WBALL;
                }
                else
                {
                    _hCollision = GameConstants.COLLISION_RIGHT;
                }
            }
        }

        //checks for interaction with the ball
        public void checkCollisionBall()
        {
            Player[] p;
            // Only a loose ball can be taken, so a carried ball cannot be taken by touch, only
            // knocked free by a punch.
            if (!_manager.getGame().getBall().controlledByPlayer())
            {
                Rectangle ballRectangle = _manager.getGame().getBall().getCollisionRectangle();
                // The pickup box is 22 by 18 at offset (18, 30).
                Rectangle playerRect = new Rectangle(getGamePositionX() + 18, getGamePositionY() + 30, 22, 18);
                if (ballRectangle.Intersects(playerRect))
                {
                    //pick up the ball and remove the controlled attribute from any player, this is the only time there can only be one player with control.
                    if (_manager.getGame().getGameState().getState() == GameState.State.GamePlay || (_manager.getGame().getGameState().getState() == GameState.State.OutOfPlay && _manager.getGame().getBallMonitor().getDesignatedPlayer() == this))
                    {
                        p = _manager.getPlayers();
                        // On the human team control follows the ball: the first controlled player
                        // found is released, then this one takes control.
                        if (getTeam() == GameConstants.HUMAN_TEAM)
                        {
                            for (int i = p.Length - 1; i >= 0; i--)
                            {
                                if (p[i] != null && p[i].getPlayerControlled())
                                {
                                    p[i].setPlayerControlled(false);
                                    break;
                                }
                            }
                            setPlayerControlled(true);
                        }

                        _manager.getGame().getBall().setPlayerOwnership(this);
                        // Picking up the ball ends any active boost at once.
                        resetBoost();

                        if (_manager.getGame().getGameState().getState() == GameState.State.OutOfPlay)
                        {
                            _manager.getGame().getBallMonitor().notifyPlayerReachedBall(this);
                        }
                    }
                }
            }
        }

        //handle the event when the player controlled the play has hit the KEY_SHOOT key
        public void handleKickEvent(bool up, bool down, bool left, bool right)
        {
            // The owner kicks. Anyone else starts Punching unless asleep or already punching, so
            // repeated presses do not restart a punch.
            if (_manager.getGame().getBall().getOwner() == this)
            {
                kickTheBall(up, down, left, right);
                _state = PlayerState.Kicking;

                // Tells the ball monitor when the player chosen for the restart has played the
                // ball.
                if (_manager.getGame().getBallMonitor().getDesignatedPlayer() == this)
                {
                    _manager.getGame().getBallMonitor().designatedPlayerKicked();
                }
            }
            else if (_manager.getGame().getBall().getOwner() != this && _state != PlayerState.Sleeping && _state != PlayerState.Punching)
            {
                _state = PlayerState.Punching;
            }
        }

        //handle the event when a player controlled player presses the pass key
        public void handlePassEvent(bool up, bool down, bool left, bool right)
        {
            if (_manager.getGame().getBall().getOwner() == this)
            {
                passTheBall(up, down, left, right);
                if (_manager.getGame().getBallMonitor().getDesignatedPlayer() == this)
                {
                    _manager.getGame().getBallMonitor().designatedPlayerKicked();
                }
            }
            else if (_playerControlled)
            {
                setPlayerControlled(false);
                getClosestPlayerToBall().setPlayerControlled(true);
            }
        }

        //handles boosting event
        public void handleBoostEvent()
        {
            // The speed test stops a running boost from stacking; goalies, ball carriers and AI
            // players cannot boost. Example: at speed 3, 7100 after the last boost, speed becomes
            // 4 for 2000, then returns to 3 through checkBoostTimer.
            if (_playerControlled && _speed <= MAX_PLAYER_SPEED && _manager.getGame().getBall().getOwner() != this && _playerType != PlayerType.Goalie)
            {
                if (_lastBoostTime >= BOOST_INTERVAL)
                {
                    _lastBoostTime = 0;
                    _boostTimer = 0;
                    _speed++;
                    _isBoosting = true;
                }
            }
        }

        //checks if the passing timer has expired
        private void checkPassTimer()
        {
            // The flag stays up for 2000 after notifyIncomingPass; outside that window _passTimer
            // just keeps counting.
            if (_incomingPass && _passTimer >= 2000)
            {
                _incomingPass = false;
                _passTimer = 0;
            }
        }

        //checks if the boosting timer has expired
        private void checkBoostTimer()
        {
            if (_isBoosting && _boostTimer >= 2000)
            {
                resetBoost();
            }
        }

        //resets the player speed back to the intial state
        private void resetBoost()
        {
            // The flag guard keeps an extra call from lowering speed below its base.
            if (_isBoosting)
            {
                _speed--;
                _isBoosting = false;
            }
        }

        //check if the player is being drawn (allows audio playback)
        private bool checkIfDrawn()
        {
            // Only the top-left corner is tested against the screen, with inclusive bounds. A
            // player partly visible with a negative draw X counts as not drawn, and its guarded
            // sounds stay silent.
            if (getDrawPositionX() >= 0 && getDrawPositionX() <= GameConstants.RESOLUTION_X && getDrawPositionY() >= 0 && getDrawPositionY() <= GameConstants.RESOLUTION_Y)
            {
                return true;
            }

            return false;
        }

        //checks if the goalie has left the goal area with the ball, then hands control to the closest player
        private void checkJerkGoalie()
        {
            Rectangle playerRectangle;
            if (_playerType == PlayerType.Goalie && _manager.getGame().getBall().getOwner() == this)
            {
                playerRectangle = new Rectangle(getGamePositionX() + 16, getGamePositionY() + 8, 48, 52);
                // Applies only to a left-side goalie with the ball whose 48 by 52 box no longer
                // touches G1_OUTERSQUARE. Control then moves to the awake non-goalie teammate
                // closest to the ball, or stays with the goalie if there is none.
                if (playerRectangle.Intersects(GameConstants.G1_OUTERSQUARE) == false && _side == GameConstants.SIDE_LEFT)
                {
                    setPlayerControlled(false);
                    getClosestPlayerToBall().setPlayerControlled(true);
                }
            }
        }

        //getters 
        public int getDream()
        {
            return _dream;
        }

        public int getGamePositionX()
        {
            return (int)_gPosition.X;
        }

        public int getGamePositionY()
        {
            return (int)_gPosition.Y;
        }

        public Vector2 getGamePositionVector()
        {
            return _gPosition;
        }

        public int getTeam()
        {
            return _team;
        }

        public Rectangle getDestRect()
        {
            // The destination is the full sprite size placed at the camera-relative position.
            return (new Rectangle(getDrawPositionX(), getDrawPositionY(), GameConstants.PLAYER_WIDTH, GameConstants.PLAYER_HEIGHT));
        }

        public Rectangle getSourceRect()
        {
            int goalieOffset = (_playerType == PlayerType.Goalie) ? 256 : 0;
            // Each team owns a block three columns wide, 192 pixels. Example: Punching2 is value
            // 7, giving column 1 and row 2, so x is 64 + 192 × team and y is 128, plus 256 for
            // goalies. The twelve animations fill rows 0 to 3, ending at pixel 255, so the goalie
            // rows start just after them.
            return (new Rectangle((int)_animation % 3 * 64 + _team * 192, (int)_animation / 3 * 64 + goalieOffset, 64, 64));
        }

        public SpriteEffects getSpriteEffect()
        {
            // Facing left draws the same frames mirrored.
            if (_facingLeft)
            {
                return SpriteEffects.FlipHorizontally;
            }
            return SpriteEffects.None;
        }

        public int getAimingDistance()
        {
            // Drawn once from the AI shooting range on first call, then kept for this player.
            if (_aimingDistance == 0)
            {
                _aimingDistance = GameConstants.RandomGenerator.Next(GameConstants.AI_MIN_SHOOTING_DISTANCE, GameConstants.AI_MAX_SHOOTING_DISTANCE);
            }

            return _aimingDistance;
        }

        public bool isFacingLeft()
        {
            return _facingLeft;
        }

        //draws the screen position, not the gPosition on the field
        public int getDrawPositionX()
        {
            // Example: game X 900 with camera X 640 draws at 260.
            return (getGamePositionX() - _manager.getGame().getField().getCameraPositionX());
        }

        public int getDrawPositionY()
        {
            return (getGamePositionY() - _manager.getGame().getField().getCameraPositionY());

        }

        public bool getPlayerControlled()
        {
            return _playerControlled;
        }

        //toggles _playerControlled between true/false, also changes speeds for special cases with the goalie
        public void setPlayerControlled(bool controlled)
        {
            // Only a goalie's speed changes here; a field player's boosted speed is left alone.
            if (controlled && _playerType == PlayerType.Goalie)
            {
                _speed = MAX_PLAYER_SPEED;
            }
            else if (_playerType == PlayerType.Goalie)
            {
                _speed = MAX_GOALIE_SPEED;

            }

            _playerControlled = controlled;
        }

        public void setHeading(Vector2 heading)
        {
            _heading = heading;
        }

        //returns player type
        public PlayerType getPlayerType()
        {
            return _playerType;
        }

        //returns _side
        public int getSide()
        {
            return _side;
        }

        //returns _state
        public PlayerState getState()
        {
            return _state;
        }

        //return sleepinganimation
        public int getSleepAnimation()
        {
            return _sleepingAnimation;
        }

        //return collisions
        public int getHCollision()
        {
            return _hCollision;
        }

        public int getVCollision()
        {
            return _vCollision;
        }

        //sets _state
        public void setState(PlayerState state)
        {
            // Zeroing _elapsedTime makes a timed state such as Stunned last its full duration from
            // this call.
            _state = state;
            _elapsedTime = 0;
        }

        public void setFacingLeft(bool facingLeft)
        {
            _facingLeft = facingLeft;
        }

        public void notifyIncomingPass()
        {
            // Zeroing the timer restarts the 2000 window if a second pass arrives while the flag
            // is up.
            _passTimer = 0;
            _incomingPass = true;
        }

        public bool isWaitingForPass()
        {
            return _incomingPass;
        }

        public bool isBoosting()
        {
            return _isBoosting;
        }
    }
}
