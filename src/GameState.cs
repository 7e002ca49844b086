/*
 * Holds the match phase, the two scores and the team-selection flags, and runs the timed pauses
 * between stoppages and play. Other components push it between phases: BallMonitor calls
 * teamScored and toOutOfPlay on zone contact, startGame begins the kick-off countdown, and the
 * notify and set methods raise flags. Update turns these flags into timed waits. While in
 * OutOfPlay, Update advances one pending wait per frame in a fixed priority, using a single timer
 * shared by all of them. Each finished wait either resumes GamePlay or triggers the next step,
 * such as the AI restart kick or recentring the ball.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SoccerRush
{
    public class GameState : GameComponent
    {
        private SoccerRush _game;
        /// <summary>
        /// Accumulates milliseconds for whichever OutOfPlay wait is active. Each wait resets it to
        /// 0 when it finishes, so the next wait starts from zero.
        /// </summary>
        private float _waitTimer;

        private Cue _whistleCue, _startTimerCue;
        
        private int _lastTeamToScore;

        /// <summary>
        /// Each flag marks a pending OutOfPlay wait. After the kick-off countdown, Update checks
        /// them in the order _waitingOnKick, _waiting, _goalScored, _waitForWhistle.
        /// </summary>
        private bool _waitingOnKick = false;
        private bool _waiting = false;
        private bool _goalScored = false;
        private bool _waitForWhistle = false;

        private int _lTeamScore = 0;
        private int _rTeamScore = 0;

        /// <summary>
        /// Kick-off countdown in milliseconds, counted down toward zero and read by getStartTime
        /// for display.
        /// </summary>
        private float _startTimer = 3000;

        private bool _startGame = false;
        private bool _playerCountrySelected = false;
        private bool _cpuCountrySelected = false;

        private State _state;
        public enum State {
            Intro,
            TeamSelect,
            GamePlay,
            OutOfPlay,
            Timeout,
            GameOver,                 
            Credits
        }

        public GameState(SoccerRush game) : base(game)
        {
            _game = game;
            _state = State.Intro;
            game.Components.Add(this);
        }

        public override void Update(GameTime gameTime)
        {
            // Milliseconds is the millisecond component of the TimeSpan (0 to 999), not
            // TotalMilliseconds, and the waits below add it up frame by frame. With 16 ms frames,
            // the 1000 ms kick wait fires on the 63rd frame (1008 > 1000).
            float elapsedTime = gameTime.ElapsedGameTime.Milliseconds;

            switch(_state) {
                case State.Intro:
                break;
                case State.TeamSelect:
                break;
                case State.GamePlay:
                break;
                case State.OutOfPlay: {

                    // The kick-off countdown takes priority and breaks out every frame until it
                    // ends. At 0 or below, the whistle sounds, initialRoll starts the ball and
                    // play begins.
                    if(_startGame) {
                        _startTimer -= elapsedTime;
                        if(_startTimer <= 0) {
                            _whistleCue = _game.getAudioManager().PlayIfNotPlaying("Whistle", _whistleCue);
                            _game.getBall().initialRoll();
                            _state = State.GamePlay;
                            _startGame = false;
                        }
                        break;
                    }

                    // After an AI-controlled designated player reaches the ball, waits just over
                    // 1000 ms. It then makes the AI kick for the designated player and gives
                    // control to the nearest human-team player. The state stays OutOfPlay until
                    // _waiting is set through setWaiting.
                    if(_waitingOnKick)
                    {
                        _waitTimer += elapsedTime;
                        if(_waitTimer > 1000) 
                        {
                            _waitTimer = 0;
                            _waitingOnKick = false;
                            _game.getAIController().generateAIKick(_game.getBallMonitor().getDesignatedPlayer());
                            _game.getBallMonitor().passControlToClosestPlayer(); 
                        }
                        // Each branch breaks out of the switch, so at most one wait advances per
                        // frame even if several flags are set.
                        break;
                    }
                    
                    // Final pause of just over 500 ms before GamePlay resumes after a restart
                    // kick.
                    if(_waiting)
                    {
                        _waitTimer += elapsedTime;
                        if(_waitTimer > 500)
                        {
                            _waitTimer = 0;
                            _waiting = false;
                            _state = State.GamePlay;
                        }
                        break;
                    }

                    // After a goal, lets 1500 ms pass and then recentres the ball. The whistle
                    // wait that follows starts only when notifyBallInPlace sets _waitForWhistle.
                    if(_goalScored)
                    {
                        _waitTimer += elapsedTime;
                        if(_waitTimer > 1500)
                        {
                            _waitTimer = 0;
                            _goalScored = false;
                            _game.getBall().moveToCenter();
                        }
                        break;
                    }

                    // After 3500 ms, blows the whistle, rolls the ball with rollTowardsTeam, gives
                    // control to the nearest human player and resumes play.
                    if(_waitForWhistle)
                    {
                        _waitTimer += elapsedTime;
                        if(_waitTimer > 3500)
                        {
                            _waitTimer = 0;
                            _waitForWhistle = false;
                            _whistleCue = _game.getAudioManager().PlayIfNotPlaying("Whistle", _whistleCue);
                            _game.getBall().rollTowardsTeam();
                            _game.getBallMonitor().passControlToClosestPlayer();
                            _state = State.GamePlay;
                        }
                        break;
                    }

                }
                break;
                case State.GameOver:
                break;
            }

            base.Update(gameTime);
        }

        public void notifyBallInPlace()
        {
            _waitForWhistle = true;
        }

        public void toGamePlay(Player p)
        {
            // For a player-controlled p nothing changes here, and the state stays OutOfPlay.
            if(!p.getPlayerControlled())
            {
                _waitingOnKick = true;
            }
        }

        public void toOutOfPlay(Rectangle zone)
        {
            _whistleCue = _game.getAudioManager().PlayIfNotPlaying("Whistle", _whistleCue);
            Player[] players = _game.getPlayerManager().getPlayers();
            
            for(int i = players.Length-1; i >= 0; i--)
            {
                players[i].forceWakeUp();
            }

            // Rectangle == compares by value, so only a zone equal to G1_ZONE or G2_ZONE marks a
            // goal and starts the 1500 ms goal wait. Every stoppage still wakes all players and
            // strips human control from one player.
            if(zone == GameConstants.G1_ZONE || zone == GameConstants.G2_ZONE)
            {
                _whistleCue = _game.getAudioManager().PlayIfNotPlaying("Whistle", _whistleCue);
                _goalScored = true;
            }

            _game.getBallMonitor().removeControlFromHuman();
            _state = State.OutOfPlay;
        }

        public void toGameOver()
        {
            _state = State.GameOver;
            _whistleCue = _game.getAudioManager().PlayIfNotPlaying("Whistle", _whistleCue);
            // A tie plays Boo, the same as a right-side lead.
            if(_lTeamScore > _rTeamScore) {
                _game.getAudioManager().Play("Score");
            } else {
                _game.getAudioManager().Play("Boo");
            }
        }

        public void teamScored(int side)
        {
            // Any side value other than SIDE_LEFT counts for the right team.
            if(side == GameConstants.SIDE_LEFT)
            {
                _lTeamScore++;
            }
            else
            {
                _rTeamScore++;
            }
            _lastTeamToScore = side;
        }

        public State getState() { return _state; }

        public void startGame() {
            _game.stopTitleMusic();
            // Players are created before the state becomes OutOfPlay, where IconManager starts
            // drawing them and Update runs the countdown.
            _game.getPlayerManager().createPlayers();
            _startGame = true;
            _startTimerCue = _game.getAudioManager().PlayIfNotPlaying("Timer", _startTimerCue);
            _state = State.OutOfPlay;
        }

        public void startTeamSelect() {
            _state = State.TeamSelect;
        }

        public void startCredits() {
            _state = State.Credits;
        }

        public void setWaiting(bool v) { _waiting = v; }

        public bool isHumanCountrySelected() {
            return _playerCountrySelected;
        }

        public bool isCPUCountrySelected() {
            return _cpuCountrySelected;
        }

        public void chooseHumanCountry(int team) {
            _game.getAudioManager().Play("Valid");
            _game.getPlayerManager().setHumanTeam(team);
            _playerCountrySelected = true;
        }

        public void chooseCPUCountry(int team) {
            // Rejects the team already chosen for the human side: it plays Invalid and leaves
            // _cpuCountrySelected unchanged.
            if(team != _game.getPlayerManager().getHumanTeam()) {
                _game.getAudioManager().Play("Valid");
                _game.getPlayerManager().setCPUTeam(team);
                _cpuCountrySelected = true;
            } else {
                _game.getAudioManager().Play("Invalid");
            }
        }

        public int getLScore() {
            return _lTeamScore;
        }

        public int getRScore() {
            return _rTeamScore;
        }

        public int getLastTeamToScore() {
            return _lastTeamToScore;
        }

        public bool getStartGame() {
            return _startGame;
        }

        public string getStartTime() {
            // Seconds shown during the countdown, offset by one so the last partial second reads
            // 1. For example, 2999 ms gives 2 + 1 = 3 and 999 gives 1. Values down to -999
            // truncate to 0 and still read 1.
            return ((int)(_startTimer / 1000) % 60 + 1) + "";
        }

    }
}
