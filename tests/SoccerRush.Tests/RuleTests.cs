/*
 * Checks the smaller rules that the full game rests on: a refused country, the countdown display,
 * a goal for the computer, where each out-of-play line puts the ball and who takes it, how a pass
 * picks its receiver, boost timing, punches, and the order the players are kept in. Most cases
 * start from Play.BeforeKickOff, where the countdown has begun but no frame has run, so players
 * stand exactly where they were placed. GoOut and Punch stage steps that several cases repeat.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace SoccerRush.Tests
{
    /// <summary>The rules that the jobs rest on, related cases grouped.</summary>
    public class RuleTests
    {
        [Fact]
        public void TeamSelect_TheComputerMayNotTakeYourCountry()
        {
            SoccerRush game = Play.NewGame();
            GameState state = game.getGameState();
            state.startTeamSelect();
            state.chooseHumanCountry(GameConstants.TEAM_TIGERITES);

            // The computer asks for the human's country. The choice is refused, the computer side
            // stays unselected, and its team stays at -1.
            state.chooseCPUCountry(GameConstants.TEAM_TIGERITES);
            Assert.False(state.isCPUCountrySelected());
            Assert.Equal(-1, game.getPlayerManager().getCPUTeam());

            // Z cannot start the match while only one country is chosen.
            Play.Press(game, Keys.Z);
            Assert.Equal(GameState.State.TeamSelect, state.getState());
        }

        [Fact]
        public void Countdown_RoundsTheSecondsLeftUp()
        {
            SoccerRush game = Play.BeforeKickOff();
            GameState state = game.getGameState();

            // After 500 ms, 2500 ms are left and the display still reads "3". After 1001 ms, 1999
            // ms are left and it reads "2".
            Play.Advance(state, 500);
            Assert.Equal("3", state.getStartTime());
            Play.Advance(state, 501);
            Assert.Equal("2", state.getStartTime());
            // After 2000 ms exactly, 1000 ms are left and the display still reads "2". One more ms
            // gives "1", so the expected strings are the whole seconds left plus one.
            Play.Advance(state, 999);
            Assert.Equal("2", state.getStartTime());
            Play.Advance(state, 1);
            Assert.Equal("1", state.getStartTime());
            // With 999 ms still to go, the match stays out of play.
            Assert.Equal(GameState.State.OutOfPlay, state.getState());
        }

        [Fact]
        public void Goal_InTheLeftNetScoresForTheComputerAndRestartsTowardsYou()
        {
            SoccerRush game = Play.KickedOff();
            GameState state = game.getGameState();
            Ball ball = game.getBall();
            // (60, 600) lies inside the left net.
            ball.setGamePosition(new Vector2(60, 600));

            game.getBallMonitor().Update(new GameTime());

            Assert.Equal(0, state.getLScore());
            Assert.Equal(1, state.getRScore());
            // The computer's side is recorded as the last to score.
            Assert.Equal(2, state.getLastTeamToScore());
            // The ball is put back at the centre and rolled directly, without waiting through the
            // restart.
            ball.setGamePosition(new Vector2(1136, 624));
            ball.rollTowardsTeam();
            Play.Advance(ball, 16);
            // One 16 ms update must move the ball left of 1136, towards side 1's end.
            Assert.True(ball.getGamePositionVector().X < 1136);
        }

        [Fact]
        public void OutOfPlay_EachLinePlacesTheBallAndPicksTheTaker()
        {
            SoccerRush game = Play.KickedOff();
            Player yours = Play.Find(game, 1, Player.PlayerType.ForwardMid);
            Player theirs = Play.Find(game, 2, Player.PlayerType.ForwardMid);

            // Over a touch line, the side that did not touch it last throws it in.
            GoOut(game, 1000, 60, yours);
            // At (1000, 60) with your player last to touch, the ball is placed at (1012, 112) and
            // side 2's ForwardBot takes it.
            Assert.Equal(new Vector2(1012, 112), game.getBall().getGamePositionVector());
            Assert.Same(Play.Find(game, 2, Player.PlayerType.ForwardBot), game.getBallMonitor().getDesignatedPlayer());

            // At (700, 1200) with theirs last, the ball is placed at (712, 1136) and side 1's
            // ForwardTop takes it. Both throw-ins move X by 12.
            GoOut(game, 700, 1200, theirs);
            Assert.Equal(new Vector2(712, 1136), game.getBall().getGamePositionVector());
            Assert.Same(Play.Find(game, 1, Player.PlayerType.ForwardTop), game.getBallMonitor().getDesignatedPlayer());

            // Over a goal line, the goalie of that end kicks it in, whoever touched it last.
            GoOut(game, 40, 200, theirs);
            // At (40, 200) the restart still goes to side 1's goalie even though theirs touched
            // last, with the ball at (240, 496).
            Assert.Equal(new Vector2(240, 496), game.getBall().getGamePositionVector());
            Assert.Same(Play.Find(game, 1, Player.PlayerType.Goalie), game.getBallMonitor().getDesignatedPlayer());

            // At (2250, 1000) with yours last, the restart goes to side 2's goalie at (2032, 746).
            // A crossing at y 300 in the job tests gave (2032, 496).
            GoOut(game, 2250, 1000, yours);
            Assert.Equal(new Vector2(2032, 746), game.getBall().getGamePositionVector());
            Assert.Same(Play.Find(game, 2, Player.PlayerType.Goalie), game.getBallMonitor().getDesignatedPlayer());
        }

        /// <summary>
        /// Makes lastTouch the last owner, leaves the ball loose at (x, y), then runs one ball
        /// monitor update, which must put the match out of play.
        /// </summary>
        private static void GoOut(SoccerRush game, int x, int y, Player lastTouch)
        {
            GameState state = game.getGameState();
            // Every call after the first finds the match out of play. The state is set waiting and
            // advanced 600 ms so the next crossing starts from play.
            if (state.getState() != GameState.State.GamePlay)
            {
                state.setWaiting(true);
                Play.Advance(state, 600);
            }
            // Owning the ball and then releasing it sets the last owner without leaving anyone
            // holding the ball.
            game.getBall().setPlayerOwnership(lastTouch);
            game.getBall().setPlayerOwnership(null);
            game.getBall().setGamePosition(new Vector2(x, y));

            game.getBallMonitor().Update(new GameTime());
            Assert.Equal(GameState.State.OutOfPlay, state.getState());
        }

        [Fact]
        public void Pass_GoesToTheNearestAwakeTeammateInTheHeldDirection()
        {
            // No frame has run, so every player stands where kick-off placed him.
            SoccerRush game = Play.BeforeKickOff();
            Ball ball = game.getBall();
            Player passer = Play.Find(game, 1, Player.PlayerType.ForwardMid);
            Player top = Play.Find(game, 1, Player.PlayerType.ForwardTop);
            Player bottom = Play.Find(game, 1, Player.PlayerType.ForwardBot);
            Player[] players = game.getPlayerManager().getPlayers();

            // Nobody down and to the right of him: the ball goes to the corner and nobody waits.
            ball.setPlayerOwnership(passer);
            // Going by the cases below, the four flags read up, down, left and right.
            passer.handlePassEvent(false, true, false, true);
            Assert.Null(ball.getOwner());
            // A pass that finds no one leaves no player marked as waiting.
            Assert.DoesNotContain(players, p => p.isWaitingForPass());

            ball.setPlayerOwnership(passer);
            // Up and left picks ForwardTop and leaves ForwardBot unmarked.
            passer.handlePassEvent(true, false, true, false);
            Assert.True(top.isWaitingForPass());
            Assert.False(bottom.isWaitingForPass());

            // Left alone takes the nearest of everyone behind him, up or down.
            ball.setPlayerOwnership(passer);
            passer.handlePassEvent(false, false, true, false);
            Assert.True(bottom.isWaitingForPass());

            // A sleeper is passed over for the next nearest. Holding left, he faces left.
            bottom.setState(Player.PlayerState.Sleeping);
            passer.setFacingLeft(true);
            ball.setPlayerOwnership(passer);
            passer.handlePassEvent(false, true, true, false);
            // With ForwardBot asleep, DefenceBot is the next pick.
            Assert.True(Play.Find(game, 1, Player.PlayerType.DefenceBot).isWaitingForPass());
        }

        [Fact]
        public void Boost_LastsTwoSecondsAndComesBackAfterSeven()
        {
            SoccerRush game = Play.BeforeKickOff();
            Player runner = Play.Controlled(game);

            // Boost starts at once on the controlled player.
            runner.handleBoostEvent();
            Assert.True(runner.isBoosting());
            runner.Update(999);
            runner.Update(999);
            // At 1998 ms the boost is still on.
            Assert.True(runner.isBoosting());
            runner.Update(2);
            // At 2000 ms the boost is over.
            Assert.False(runner.isBoosting());

            for (int i = 0; i < 5; i++)
            {
                // Five steps of 999 ms bring the total to 6995 ms from the start. A request then
                // is refused, and one 5 ms later, at 7000 ms, is granted.
                runner.Update(999);
            }
            runner.handleBoostEvent();
            Assert.False(runner.isBoosting());
            runner.Update(5);
            runner.handleBoostEvent();
            Assert.True(runner.isBoosting());
        }

        [Fact]
        public void Punch_WakesASleeperAndKnocksTheBallOffItsCarrier()
        {
            // Place overwrites slots 0 and 5. The sleeper stands 10 px to the right of the puncher
            // and 20 px above him.
            SoccerRush game = Play.BeforeKickOff();
            Player puncher = Play.Place(game, 0, 1000, 600, 1, Player.PlayerType.ForwardMid);
            Player sleeper = Play.Place(game, 5, 1010, 580, 2, Player.PlayerType.ForwardTop);
            sleeper.setState(Player.PlayerState.Sleeping);

            Punch(puncher);
            Assert.Equal(Player.PlayerState.Standing, sleeper.getState());

            // Slot 5 is replaced again, this time by a carrier on the puncher's row, 10 px to the
            // right.
            Player carrier = Play.Place(game, 5, 1010, 600, 2, Player.PlayerType.ForwardTop);
            game.getBall().setPlayerOwnership(carrier);
            Punch(puncher);
            Assert.Null(game.getBall().getOwner());
            // The punch leaves the carrier stunned as well as without the ball.
            Assert.Equal(Player.PlayerState.Stunned, carrier.getState());
        }

        /// <summary>
        /// Sends a kick request with no direction, then four 150 ms updates, 600 ms in all, for the
        /// punch to play out.
        /// </summary>
        private static void Punch(Player puncher)
        {
            puncher.handleKickEvent(false, false, false, false);
            for (int i = 0; i < 4; i++)
            {
                puncher.Update(150);
            }
        }

        [Fact]
        public void Players_AreKeptInDrawOrderLowestOnTheScreenLast()
        {
            SoccerRush game = Play.BeforeKickOff();

            // A single frame is enough to put the players in order.
            game.RunOneFrame();

            int[] heights = game.getPlayerManager().getPlayers().Select(p => p.getGamePositionY()).ToArray();
            // The array must equal its own descending sort by Y, that is largest Y first and
            // smallest last.
            Assert.Equal(heights.OrderByDescending(y => y), heights);
        }
    }
}
