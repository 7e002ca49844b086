using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Every test opens a real game window, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoccerRush.Tests
{
    /// <summary>
    /// Starts real games and drives them the way the input handlers do. Games are kept, not
    /// disposed: disposing one shuts MonoGame's sound system down for the whole process, and a
    /// game left to the finalizer takes its window from under the display connection.
    /// </summary>
    static class Play
    {
        private static readonly List<SoccerRush> _games = new List<SoccerRush>();

        public static SoccerRush NewGame()
        {
            GameConstants.RandomGenerator = new Random(7);
            SoccerRush game = new SoccerRush();
            _games.Add(game);
            game.RunOneFrame();
            return game;
        }

        /// <summary>Both countries chosen on team select, the match not started.</summary>
        public static SoccerRush AtTeamSelect()
        {
            SoccerRush game = NewGame();
            game.getGameState().startTeamSelect();
            game.getGameState().chooseHumanCountry(GameConstants.TEAM_TIGERITES);
            game.getGameState().chooseCPUCountry(GameConstants.TEAM_AFRO);
            return game;
        }

        /// <summary>Players placed and the countdown started, no frame run since.</summary>
        public static SoccerRush BeforeKickOff()
        {
            SoccerRush game = AtTeamSelect();
            game.getGameState().startGame();
            return game;
        }

        public static SoccerRush KickedOff()
        {
            SoccerRush game = BeforeKickOff();
            Advance(game.getGameState(), 3000);
            Assert.Equal(GameState.State.GamePlay, game.getGameState().getState());
            return game;
        }

        /// <summary>Updates one component by the given milliseconds, at most 999 a call, as the
        /// components read only the millisecond part of the elapsed time.</summary>
        public static void Advance(GameComponent component, int milliseconds)
        {
            for (; milliseconds > 0; milliseconds -= 999)
            {
                component.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(Math.Min(milliseconds, 999))));
            }
        }

        public static void Frames(SoccerRush game, int count)
        {
            for (int i = 0; i < count; i++)
            {
                game.RunOneFrame();
            }
        }

        /// <summary>Runs frames until done says so or the most are run; returns how many ran.</summary>
        public static int FramesUntil(SoccerRush game, int most, Func<bool> done)
        {
            int frames = 0;
            for (; frames < most && !done(); frames++)
            {
                game.RunOneFrame();
            }
            return frames;
        }

        /// <summary>Holds the keys down for some frames, then one frame with them released.</summary>
        public static void Hold(SoccerRush game, int frames, params Keys[] keys)
        {
            List<Keys> held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            held.AddRange(keys);
            Frames(game, frames);
            held.Clear();
            game.RunOneFrame();
        }

        public static void Press(SoccerRush game, params Keys[] keys)
        {
            Hold(game, 1, keys);
        }

        public static Player Find(SoccerRush game, int side, Player.PlayerType type)
        {
            return game.getPlayerManager().getPlayers().First(p => p.getSide() == side && p.getPlayerType() == type);
        }

        public static Player Controlled(SoccerRush game)
        {
            return game.getPlayerManager().getPlayers().Single(p => p.getPlayerControlled());
        }

        /// <summary>Puts a new player in the given slot of the match's players.</summary>
        public static Player Place(SoccerRush game, int slot, int x, int y, int side, Player.PlayerType type)
        {
            PlayerManager manager = game.getPlayerManager();
            int team = side == 1 ? manager.getHumanTeam() : manager.getCPUTeam();
            Player player = new Player(x, y, team, type, side, manager);
            manager.getPlayers()[slot] = player;
            return player;
        }

        public static Vector2 Heading(Player player)
        {
            return (Vector2)typeof(Player).GetField("_heading", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
        }

        public static Cue TitleCue(SoccerRush game)
        {
            return (Cue)typeof(SoccerRush).GetField("_titleMusicCue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }
    }
}
