/*
 * Drives whole games, from the intro screen to the credits, to check each thing a player does:
 * starting up, choosing countries, kick-off, running, passing, shooting, computer players, goals,
 * restarts, sleeping players, the streaker, the clock and the end screens. Every game comes from
 * Play.NewGame, so each one runs with the random generator seeded to 7. Most tests start from
 * Play.KickedOff. From there a test either runs whole frames, with keys pressed through Play.Press
 * and Play.Hold, or updates one component by itself through Play.Advance. Many cases are built by
 * setting positions, owners or players directly, and private fields such as the heading and the
 * title cue are read through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace SoccerRush.Tests
{
    /// <summary>One test for each job that a player sees, through the game as SoccerRush joins it.</summary>
    public class JobTests
    {
        [Fact]
        public void Start_OpensTheWindowOnTheIntroWithTheTitleMusic()
        {
            // NewGame seeds GameConstants.RandomGenerator and runs one frame, so the title, sizes,
            // state and cue are all read after a first update.
            SoccerRush game = Play.NewGame();

            Assert.Equal("Narcoleptic Soccer Rush!", game.Window.Title);
            Assert.Equal(800, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(600, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.Equal(GameState.State.Intro, game.getGameState().getState());
            Assert.True(Play.TitleCue(game).IsPlaying);

            // The title is drawn at (130, 100, 576, 112) on the intro; draw a frame without
            // presenting it and read a point inside it.
            typeof(Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { new GameTime() });
            // The title texel at (288, 56) lands at (130 + 288, 100 + 56) = (418, 156) on the back
            // buffer only if the texture is drawn at its own size from the rectangle's corner. Any
            // scaling or tint would make the two colours differ.
            Color[] title = new Color[1];
            game.Content.Load<Texture2D>("textures\\title").GetData(0, new Rectangle(288, 56, 1, 1), title, 0, 1);
            Color[] frame = new Color[1];
            game.GraphicsDevice.GetBackBufferData(new Rectangle(130 + 288, 100 + 56, 1, 1), frame, 0, 1);
            Assert.Equal(title[0], frame[0]);
        }

        [Fact]
        public void Intro_ZOpensTeamSelect()
        {
            SoccerRush game = Play.NewGame();

            // Press puts Z into Keyboard's private key list for one frame, then runs a second
            // frame with it released. The switch must therefore happen within those two frames.
            Play.Press(game, Keys.Z);

            Assert.Equal(GameState.State.TeamSelect, game.getGameState().getState());
        }

        [Fact]
        public void TeamSelect_FirstCountryIsYoursAndTheSecondTheComputers()
        {
            SoccerRush game = Play.NewGame();
            GameState state = game.getGameState();
            state.startTeamSelect();

            // The first country chosen goes to the human side, and until a second is chosen the
            // computer side counts as unselected.
            state.chooseHumanCountry(GameConstants.TEAM_AMAZONS);
            Assert.True(state.isHumanCountrySelected());
            Assert.False(state.isCPUCountrySelected());
            state.chooseCPUCountry(GameConstants.TEAM_BECKHAMISTS);
            // A frame is run after both choices and the state stays on TeamSelect, so choosing
            // both countries does not start the match by itself.
            game.RunOneFrame();

            Assert.True(state.isCPUCountrySelected());
            // Both choices reach the player manager unchanged: the human's team first, then the
            // computer's.
            Assert.Equal(GameConstants.TEAM_AMAZONS, game.getPlayerManager().getHumanTeam());
            Assert.Equal(GameConstants.TEAM_BECKHAMISTS, game.getPlayerManager().getCPUTeam());
            Assert.Equal(GameState.State.TeamSelect, state.getState());
        }

        [Fact]
        public void KickOff_ZPlacesThePlayersCountsDownAndRollsTheBall()
        {
            // AtTeamSelect chooses both countries and runs no frame after doing so, so this Z
            // press is the first input on that screen.
            SoccerRush game = Play.AtTeamSelect();
            GameState state = game.getGameState();

            Play.Press(game, Keys.Z);

            // Starting the match leaves the title cue field null, not merely stopped.
            Assert.Null(Play.TitleCue(game));
            Assert.Equal(GameState.State.OutOfPlay, state.getState());
            // Twelve non-null players are placed. Place in later tests writes into these slots, up
            // to slot 11.
            Assert.Equal(12, game.getPlayerManager().getPlayers().Count(p => p != null));
            // The countdown starts at "3". Play.Advance sends 3000 ms as updates of 999, 999, 999
            // and 3 ms, after which play begins.
            Assert.Equal("3", state.getStartTime());

            Play.Advance(state, 3000);
            Assert.Equal(GameState.State.GamePlay, state.getState());
            // The ball's spot is taken right at kick-off. After five frames it must have moved
            // with no one touching it.
            Vector2 spot = game.getBall().getGamePositionVector();
            Play.Frames(game, 5);
            Assert.NotEqual(spot, game.getBall().getGamePositionVector());
        }

        [Fact]
        public void Playing_ArrowsRunYourPlayerXHandsOverControlAndZShootsRight()
        {
            // KickedOff runs the countdown on the state alone, so no full game frame has run
            // between kick-off and these steps.
            SoccerRush game = Play.KickedOff();
            Ball ball = game.getBall();
            // The ball is set at a known spot and stopped, so the camera check below has a fixed
            // target.
            ball.setGamePosition(new Vector2(1600, 900));
            ball.setVelocity(0);
            Player runner = Play.Controlled(game);
            int startX = runner.getGamePositionX();

            // Right is held for ten frames, then released for one. The runner must gain at least
            // 20 px, that is 2 px per held frame on average.
            Play.Hold(game, 10, Keys.Right);

            Assert.True(runner.getGamePositionX() >= startX + 20);
            // The camera keeps the ball in the middle of the 800x600 view.
            Assert.Equal(1600 - 398, game.getField().getCameraPositionX());
            // Worked example: 1600 - 398 = 1202 and 900 - 298 = 602, so the ball sits 398 px from
            // the view's left edge and 298 px from its top.
            Assert.Equal(900 - 298, game.getField().getCameraPositionY());

            // The expected player is picked before X is pressed, because the frames that follow
            // move players. The pick is any side 1 player other than the runner and the goalie,
            // with the least calcDistanceFromBall as called on the runner.
            Player nearest = game.getPlayerManager().getPlayers()
                .Where(p => p.getSide() == 1 && p != runner && p.getPlayerType() != Player.PlayerType.Goalie)
                .OrderBy(p => runner.calcDistanceFromBall(p)).First();
            Play.Press(game, Keys.X);
            // Controlled uses Single, so this also checks that exactly one player holds the
            // controlled flag after the switch.
            Assert.Same(nearest, Play.Controlled(game));

            // The ball is set at an offset of (26, 32) from the new player's position and given to
            // him, so Z acts on a ball he owns at a known spot.
            ball.setGamePosition(new Vector2(nearest.getGamePositionX() + 26, nearest.getGamePositionY() + 32));
            ball.setPlayerOwnership(nearest);
            Play.Press(game, Keys.Z);
            Play.Frames(game, 10);
            // After ten frames the ball must be loose and more than 60 px to the right of the
            // kicker's X.
            Assert.Null(ball.getOwner());
            Assert.True(ball.getGamePositionVector().X > nearest.getGamePositionX() + 60);
        }

        [Fact]
        public void ComputerPlayers_ChaseALooseBallAndTheGoalieFollowsItsRow()
        {
            SoccerRush game = Play.KickedOff();
            Ball ball = game.getBall();
            // The row of side 2's goalie is saved so the check below can see it follow the ball
            // down.
            Player goalie = Play.Find(game, 2, Player.PlayerType.Goalie);
            int goalieY = goalie.getGamePositionY();
            // The ball is left loose at (1700, 760) with no speed, so only players can move it.
            ball.setGamePosition(new Vector2(1700, 760));
            ball.setVelocity(0);

            // The taker may pass it on in the same frame, so the last owner tells who got there.
            Play.FramesUntil(game, 300, () => ball.getLastOwner() != null);

            // Side 2 reaches the ball first. The goalie must end with a Y more than 50 greater
            // than where it began, towards the ball's row at 760.
            Assert.Equal(2, ball.getLastOwner().getSide());
            Assert.True(goalie.getGamePositionY() > goalieY + 50);
        }

        [Fact]
        public void ComputerPlayers_WithTheBallHoldThePassWhileAnOpponentIsCloseInFrontAndShootNearTheNet()
        {
            SoccerRush game = Play.KickedOff();
            Ball ball = game.getBall();

            // Your goalie, left to the computer, faces right: an opponent close in front holds the
            // pass, and he heads for the middle of the far net.
            Player goalie = Play.Place(game, 11, 150, 600, 1, Player.PlayerType.Goalie);
            // The opponent stands 150 px to the right of the goalie at (150, 600) and 10 px below
            // him, in front of a goalie facing right.
            Play.Place(game, 5, 300, 610, 2, Player.PlayerType.ForwardTop);
            // Decide gives the ball to the goalie and runs one 100 ms AI update.
            Decide(game, goalie);
            // The goalie still owning the ball means no pass was made in that update.
            Assert.Same(goalie, ball.getOwner());
            Assert.Equal(GameConstants.POS_RIGHTNET_MIDDLE, Play.Heading(goalie));

            // Their goalie faces left, with an opponent close up and to the left.
            Player theirGoalie = Play.Place(game, 10, 2100, 640, 2, Player.PlayerType.Goalie);
            // (1950, 540) is 150 px left of their goalie at (2100, 640) and 100 px above him.
            Play.Place(game, 0, 1950, 540, 1, Player.PlayerType.ForwardTop);
            Decide(game, theirGoalie);
            Assert.Same(theirGoalie, ball.getOwner());

            // Their defender turned to the right, with an opponent close in front.
            Player defender = Play.Place(game, 8, 1000, 1000, 2, Player.PlayerType.DefenceTop);
            // The facing is set explicitly, so the opponent on the same row 150 px to the right
            // counts as in front.
            defender.setFacingLeft(false);
            Play.Place(game, 2, 1150, 1000, 1, Player.PlayerType.ForwardBot);
            Decide(game, defender);
            Assert.Same(defender, ball.getOwner());

            // Close to the far net, a forward of yours left to the computer shoots.
            Player forward = Play.Place(game, 3, 2000, 620, 1, Player.PlayerType.ForwardMid);
            // At (2000, 620) the forward is close to the right-hand net. Losing the ball within
            // one decision means he let it go.
            Decide(game, forward);
            Assert.Null(ball.getOwner());

            // Blocked from above on his way to a ball up and to the left, a player steps left.
            Player chaser = Play.Place(game, 6, 1000, 300, 2, Player.PlayerType.ForwardMid);
            // This side 1 player, 30 px above the chaser, is the one the chaser runs into.
            Play.Place(game, 4, 1000, 270, 1, Player.PlayerType.DefenceBot);
            // A single move with only the first flag set must end with COLLISION_UP recorded
            // against the player above.
            chaser.moveAndCheckCollision(true, false, false, false);
            Assert.Equal(GameConstants.COLLISION_UP, chaser.getVCollision());
            ball.setGamePosition(new Vector2(900, 100));
            Play.Advance(game.getAIController(), 100);
            // Worked example: the expected heading X is 900 - BALL_WIDTH / 2 - AI_COLLISION_AVOID
            // (integer division). That is the ball's X, less half its width, less the avoid step,
            // so the chaser heads left rather than up into the blocker.
            Assert.Equal(900 - GameConstants.BALL_WIDTH / 2 - GameConstants.AI_COLLISION_AVOID, Play.Heading(chaser).X);
        }

        /// <summary>
        /// Hands the ball to the given player and runs a single 100 ms AI update, so each case sees
        /// exactly one decision. Players placed earlier in the same test stay in their slots.
        /// </summary>
        private static void Decide(SoccerRush game, Player owner)
        {
            game.getBall().setPlayerOwnership(owner);
            Play.Advance(game.getAIController(), 100);
        }

        [Fact]
        public void Goal_InTheRightNetScoresForYouThenPlayRestartsTowardsTheComputer()
        {
            SoccerRush game = Play.KickedOff();
            GameState state = game.getGameState();
            Ball ball = game.getBall();
            // (1136, 624) is the spot the ball is brought back to after a goal.
            Vector2 centre = new Vector2(1136, 624);
            // At (2200, 600) the ball lies past the right goal line. One ball monitor update with
            // an empty GameTime is enough to register the goal.
            ball.setGamePosition(new Vector2(2200, 600));

            game.getBallMonitor().Update(new GameTime());
            // A goal in the right net counts on the left score, which is side 1's.
            Assert.Equal(1, state.getLScore());
            Assert.Equal(0, state.getRScore());
            Assert.Equal(GameState.State.OutOfPlay, state.getState());

            // The 1600 ms are sent as 999 and 601. The ball is then advanced in 16 ms steps, at
            // most 400 of them (6.4 s), until it sits exactly at the centre.
            Play.Advance(state, 1600);
            for (int i = 0; i < 400 && ball.getGamePositionVector() != centre; i++)
            {
                Play.Advance(ball, 16);
            }
            Assert.Equal(centre, ball.getGamePositionVector());

            // The 3600 ms go as three 999 ms updates and one of 603, which ends the restart wait.
            Play.Advance(state, 3600);
            Assert.Equal(GameState.State.GamePlay, state.getState());
            Play.Advance(ball, 16);
            // The first 16 ms of play must move the ball right of the centre, towards side 2's
            // end.
            Assert.True(ball.getGamePositionVector().X > centre.X);
        }

        [Fact]
        public void OutOfPlay_TheComputersTakerWalksToTheBallAndPassesItInAfterASecond()
        {
            SoccerRush game = Play.KickedOff();
            GameState state = game.getGameState();
            Ball ball = game.getBall();
            // The ball is put past the right end at y 300, above the net's rows.
            ball.setGamePosition(new Vector2(2250, 300));

            game.getBallMonitor().Update(new GameTime());
            // A crossing at this end gives the restart to side 2's goalie and places the ball at
            // (2032, 496).
            Assert.Same(Play.Find(game, 2, Player.PlayerType.Goalie), game.getBallMonitor().getDesignatedPlayer());
            Assert.Equal(new Vector2(2032, 496), ball.getGamePositionVector());

            // Up to 600 frames are allowed for play to resume. More than 60 frames must pass
            // first, counted from the crossing and including the taker's walk.
            int frames = Play.FramesUntil(game, 600, () => state.getState() == GameState.State.GamePlay);
            Assert.Equal(GameState.State.GamePlay, state.getState());
            Assert.True(frames > 60);
            Assert.Null(game.getBallMonitor().getDesignatedPlayer());
            // The ball leaves to the left of 2032, into the field from the right end.
            Assert.True(ball.getGamePositionVector().X < 2032);
        }

        [Fact]
        public void OutOfPlay_YourTakerGetsControlAtTheBallAndKicksItInWithZ()
        {
            SoccerRush game = Play.KickedOff();
            GameState state = game.getGameState();
            Ball ball = game.getBall();
            // A crossing at the left end at (40, 200) makes side 1's goalie the taker.
            ball.setGamePosition(new Vector2(40, 200));
            game.getBallMonitor().Update(new GameTime());
            Player taker = game.getBallMonitor().getDesignatedPlayer();
            Assert.Same(Play.Find(game, 1, Player.PlayerType.Goalie), taker);

            // Frames are run, up to 300, until the taker owns the ball.
            Play.FramesUntil(game, 300, () => ball.getOwner() == taker);
            // On reaching the ball your taker becomes the controlled player. Ninety more frames
            // without a key keep the match out of play, so he waits for Z.
            Assert.True(taker.getPlayerControlled());
            Play.Frames(game, 90);
            Assert.Equal(GameState.State.OutOfPlay, state.getState());

            Play.Press(game, Keys.Z);
            Play.FramesUntil(game, 100, () => state.getState() == GameState.State.GamePlay);
            Assert.Equal(GameState.State.GamePlay, state.getState());
            // The ball has left the taker, either loose or with another player.
            Assert.NotSame(taker, ball.getOwner());
        }

        [Fact]
        public void Narcolepsy_PlayersFallAsleepAndWakeOnTheirOwn()
        {
            SoccerRush game = Play.KickedOff();
            // Side 2's DefenceTop is updated by itself in 999 ms steps, outside any frame.
            Player sleeper = Play.Find(game, 2, Player.PlayerType.DefenceTop);

            // Up to 40 updates, about 40 s, are allowed to fall asleep. With the seeded generator
            // the outcome is repeatable.
            for (int i = 0; i < 40 && sleeper.getState() != Player.PlayerState.Sleeping; i++)
            {
                sleeper.Update(999);
            }
            Assert.Equal(Player.PlayerState.Sleeping, sleeper.getState());

            // Up to 20 more updates are allowed to wake with no punch or other help, ending back
            // in Standing.
            for (int i = 0; i < 20 && sleeper.getState() == Player.PlayerState.Sleeping; i++)
            {
                sleeper.Update(999);
            }
            Assert.Equal(Player.PlayerState.Standing, sleeper.getState());
        }

        [Fact]
        public void Streaker_RunsOnToTheBallNapsThereAndRunsOff()
        {
            SoccerRush game = Play.KickedOff();
            Streaker streaker = game.getStreaker();
            Vector2 ball = new Vector2(1136, 624);
            game.getBall().setGamePosition(ball);
            // Steps of 999 ms are used to wait for the streaker's entry, and steps of 16 ms to
            // follow his run.
            GameTime second = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(999));
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));

            int waited = 0;
            // Waits at most 250000 ms, in 999 ms steps, until the rectangle's Y reaches S2_ZONE.Y
            // + 40. The entry must come between 60 s and 240 s.
            for (; waited < 250000 && streaker.getCollisionRectangle().Y != GameConstants.S2_ZONE.Y + 40; waited += 999)
            {
                streaker.Update(second);
            }
            Assert.InRange(waited, 60000, 240000);
            // This is the distance from the ball to the rectangle's corner at entry, which the nap
            // spot must beat.
            float startDistance = Vector2.Distance(ball, streaker.getCollisionRectangle().Location.ToVector2());

            // Up to 5000 frames of 16 ms (80 s) are allowed for him to reach a spot and fall
            // asleep.
            for (int i = 0; i < 5000 && !streaker.isSleeping(); i++)
            {
                streaker.Update(frame);
            }
            Rectangle nap = streaker.getCollisionRectangle();
            Assert.True(streaker.isSleeping());
            Assert.True(Vector2.Distance(ball, nap.Location.ToVector2()) < startDistance);

            // A player running into him while he naps is stopped.
            Player bumper = Play.Place(game, 0, nap.X - 65, nap.Y - 30, 1, Player.PlayerType.ForwardTop);
            // Only the fourth flag is set. The bumper starts 65 px left of the rectangle's corner
            // and 30 px above it, must not move, and must record COLLISION_RIGHT.
            bumper.moveAndCheckCollision(false, false, false, true);
            Assert.Equal(nap.X - 65, bumper.getGamePositionX());
            Assert.Equal(GameConstants.COLLISION_RIGHT, bumper.getHCollision());

            Rectangle last = nap;
            // He counts as gone once his rectangle stays the same for 10 frames in a row while he
            // is awake. Any move or nap resets the count, within at most 20000 frames.
            for (int still = 0, i = 0; i < 20000 && still < 10; i++)
            {
                streaker.Update(frame);
                still = streaker.getCollisionRectangle() == last && !streaker.isSleeping() ? still + 1 : 0;
                last = streaker.getCollisionRectangle();
            }
            Assert.False(streaker.isSleeping());
            // His final Y must be within 3 px of S1_ZONE.Y + 168, that is 128 + 40 below the
            // zone's top.
            Assert.InRange(last.Y, GameConstants.S1_ZONE.Y + 128 + 40 - 3, GameConstants.S1_ZONE.Y + 128 + 40 + 3);
        }

        [Fact]
        public void Clock_RunsDownFromFiveMinutesAndALevelScoreGoesToSuddenDeath()
        {
            SoccerRush game = Play.KickedOff();
            MatchTime clock = game.getMatchTime();
            GameState state = game.getGameState();

            Assert.Equal("5:00", clock.getTimeString());
            Play.Advance(clock, 500);
            // After 500 ms, 299500 ms are left and the display shows 4:59, so part-seconds are
            // dropped.
            Assert.Equal("4:59", clock.getTimeString());
            // The 300000 ms go as 301 updates, 300 of 999 ms and one of 300. The clock stops at
            // 0:00, and with the scores level play goes on.
            Play.Advance(clock, 300000);
            Assert.Equal("0:00", clock.getTimeString());
            Assert.Equal(GameState.State.GamePlay, state.getState());

            // A goal for side 2 at 0:00 breaks the tie, and the next 16 ms update ends the match.
            state.teamScored(2);
            Play.Advance(clock, 16);
            Assert.Equal(GameState.State.GameOver, state.getState());
        }

        [Fact]
        public void GameOver_AtTimeWithALeadTheWinnersCheerAndTheLosersSulk()
        {
            SoccerRush game = Play.KickedOff();
            // Side 1 scores once before time runs out, so it leads at the whistle.
            game.getGameState().teamScored(1);

            // With a lead, the match ends on the clock update that reaches 0:00.
            Play.Advance(game.getMatchTime(), 300000);
            Assert.Equal(GameState.State.GameOver, game.getGameState().getState());
            // One frame lets the players take up their end-of-match states.
            game.RunOneFrame();

            Player[] players = game.getPlayerManager().getPlayers();
            Assert.All(players.Where(p => p.getSide() == 1), p => Assert.Equal(Player.PlayerState.Cheering, p.getState()));
            Assert.All(players.Where(p => p.getSide() == 2), p => Assert.Equal(Player.PlayerState.Losing, p.getState()));
        }

        [Fact]
        public void Credits_ZOnGameOverShowsTheCreditsAndZThenQuits()
        {
            SoccerRush game = Play.KickedOff();
            bool quit = false;
            // The Exiting handler records the moment the game quits.
            game.Exiting += (sender, args) => quit = true;
            // toGameOver moves straight to the end screen without running the clock.
            game.getGameState().toGameOver();

            // The first Z on game over opens the credits, and the game keeps running.
            Play.Press(game, Keys.Z);
            Assert.Equal(GameState.State.Credits, game.getGameState().getState());
            Assert.False(quit);

            // A second Z, on the credits, exits the game.
            Play.Press(game, Keys.Z);
            Assert.True(quit);
        }
    }
}
