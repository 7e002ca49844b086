/*
 * Holds the shared numbers of a game: screen and field size, side and team ids, sprite sizes, draw
 * layers, input keys, field and net coordinates, zone rectangles, collision codes, AI tuning,
 * start-menu flag rectangles and the credits text. Plain numbers and keys are compile-time
 * constants. The positions and rectangles are static fields built from FIELD_ORIGIN when the class
 * is first used, so changing FIELD_ORIGIN afterwards does not move them. The random generator is
 * shared by all callers, and it is seeded with the current millisecond, so there are at most 1000
 * distinct sequences.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SoccerRush
{
    /// <summary>
    /// Contains all the game constants needed for the implementation.
    /// </summary>
    public static class GameConstants
    {
        //
        // SOCCER RUSH GAME CONSTANTS
        //

        //Screen Resolution
        public const int RESOLUTION_X = 800;
        public const int RESOLUTION_Y = 600;

        //Field
        public const int FIELD_WIDTH = 2304;
        /// <summary>
        /// AIController uses FIELD_WIDTH both as a clamp bound and as its out-of-reach distance
        /// marker.
        /// </summary>
        public const int FIELD_HEIGHT = 1280;

        //Game Sides
        public const int
            SIDE_LEFT = 1,
            SIDE_RIGHT = 2;

        //Teams
        public const int
            TEAM_AFRO = 0,
            TEAM_BECKHAMISTS = 1,
            TEAM_AMAZONS = 2,
            TEAM_TIGERITES = 3;

        //Player Constants
        public const int
            PLAYER_WIDTH = 64,
            PLAYER_HEIGHT = 64;

        //Ball Constants
        public const int
            BALL_WIDTH = 32,
            BALL_HEIGHT = 32;

        //Draw Orders
        public const int DRAW_FIELD = 0;
        /// <summary>
        /// Framework components with a lower draw order are drawn first, so the field is at the
        /// back and the mouse layer on top.
        /// </summary>
        public const int DRAW_ICONS = 5;
        public const int DRAW_BALL = 10;
        public const int DRAW_PLAYERS = 20;
        public const int DRAW_STREAKER = 21;
        public const int DRAW_UITEXT = 30;
        public const int DRAW_MOUSE = 40;

        /// <summary>
        /// Unlike the team ids above, this is a mutable static. It holds 0, the same value as
        /// TEAM_AFRO, until it is assigned.
        /// </summary>
        public static int HUMAN_TEAM;

        //Key Constants
        public const Keys
            KEY_SHOOT = Keys.Z,
            KEY_PASS = Keys.X,
            KEY_BOOST = Keys.C;

        //Field Renderer
        public static Vector2 FIELD_ORIGIN = new Vector2(0, 0);
        /// <summary>
        /// FIELD_ORIGIN is declared above this rectangle, so it is already set when static
        /// initialisation reaches this line.
        /// </summary>
        public static Rectangle FIELD_RECTANGLE = new Rectangle((int)FIELD_ORIGIN.X, (int)FIELD_ORIGIN.Y, FIELD_WIDTH, FIELD_HEIGHT);

        /// <summary>
        /// Four corner points, 125 px in from the top and left edges and 127 px in from the bottom
        /// and right (1280 - 1153 and 2304 - 2177).
        /// </summary>
        public static Vector2 POS_FIELD_TOPLEFT = new Vector2(FIELD_ORIGIN.X + 125, FIELD_ORIGIN.Y + 125);
        public static Vector2 POS_FIELD_BOTLEFT = new Vector2(FIELD_ORIGIN.X + 125, FIELD_ORIGIN.Y + 1153);
        public static Vector2 POS_FIELD_TOPRIGHT = new Vector2(FIELD_ORIGIN.X + 2177, FIELD_ORIGIN.Y + 125);
        public static Vector2 POS_FIELD_BOTRIGHT = new Vector2(FIELD_ORIGIN.X + 2177, FIELD_ORIGIN.Y + 1153);

        /// <summary>
        /// Both nets span Y 513 to 765, with the middle point at 639. The left net is at X=64 and
        /// the right at 2240, each 64 px in from its edge.
        /// </summary>
        public static Vector2 POS_LEFTNET_TOP = new Vector2(FIELD_ORIGIN.X + 64, FIELD_ORIGIN.Y + 513);
        public static Vector2 POS_LEFTNET_MIDDLE = new Vector2(FIELD_ORIGIN.X + 64, FIELD_ORIGIN.Y + 639);
        public static Vector2 POS_LEFTNET_BOT = new Vector2(FIELD_ORIGIN.X + 64, FIELD_ORIGIN.Y + 765);

        /// <summary>
        /// The right net points mirror the left ones, at 2304 - 64 = 2240.
        /// </summary>
        public static Vector2 POS_RIGHTNET_TOP = new Vector2(FIELD_ORIGIN.X + 2240, FIELD_ORIGIN.Y + 513);
        public static Vector2 POS_RIGHTNET_MIDDLE = new Vector2(FIELD_ORIGIN.X + 2240, FIELD_ORIGIN.Y + 639);
        public static Vector2 POS_RIGHTNET_BOT = new Vector2(FIELD_ORIGIN.X + 2240, FIELD_ORIGIN.Y + 765);

        //Pos Constants
        public static Rectangle B1_ZONE = new Rectangle(0, 0, 128, 512);
        /// <summary>
        /// These rectangles tile the field edge: four 128 x 512 corner columns, with the top pair
        /// spanning Y 0 to 512 and the bottom pair 768 to 1280. Two 2048 x 128 strips run along the
        /// top and bottom between them. generateAIKick measures from B1_ZONE's right edge at X 128.
        /// </summary>
        public static Rectangle B2_ZONE = new Rectangle(0, 768, 128, 512);
        public static Rectangle B3_ZONE = new Rectangle(2176, 0, 128, 512);
        public static Rectangle B4_ZONE = new Rectangle(2176, 768, 128, 512);
        public static Rectangle S1_ZONE = new Rectangle(128, 0, 2048, 128);
        public static Rectangle S2_ZONE = new Rectangle(128, 1152, 2048, 128);

        /// <summary>
        /// These two rectangles fill the gap between the corner columns from Y 512 to 762, at each
        /// end of the field.
        /// </summary>
        public static Rectangle G1_ZONE = new Rectangle(0, 512, 128, 250);
        public static Rectangle G2_ZONE = new Rectangle(2176, 512, 128, 250);

        /// <summary>
        /// 256 x 512 squares spanning Y 384 to 896, set just inside the columns above: the first
        /// from X 128 to 384, the second from 1920 to 2176.
        /// </summary>
        public static Rectangle G1_OUTERSQUARE = new Rectangle(128, 384, 256, 512);
        public static Rectangle G2_OUTERSQUARE = new Rectangle(1920, 384, 256, 512);

        //Collisions
        public const int
            COLLISION_NONE = 0,
            COLLISION_LEFT = 1,
            COLLISION_RIGHT = 2,
            COLLISION_UP = 3,
            COLLISION_DOWN = 4,
            COLLISION_LEFT_WBALL = 5,
            COLLISION_RIGHT_WBALL = 6,
            COLLISION_UP_WBALL = 7,
            COLLISION_DOWN_WBALL = 8;

        //Random Number Generator
        public static Random RandomGenerator = new Random(DateTime.Now.Millisecond);

        //AI CONSTANTS

        public const int
            AI_COLLISION_AVOID = 200,
            AI_MIN_SHOOTING_DISTANCE = 300,
            AI_MAX_SHOOTING_DISTANCE = 600,
            AI_MOVE_DISTANCE = 3,
            AI_GOALIE_RADIUS = 160;

        //Start menu rectangles

        public static Rectangle
            FLAG_TIGERITES = new Rectangle(144, 200, 256, 128),
            FLAG_AMAZONS = new Rectangle(429, 200, 256, 128),
            FLAG_BECKHAMISTS = new Rectangle(144, 358, 256, 128),
            FLAG_AFROTOPIANS = new Rectangle(429, 358, 256, 128);

        //Credits
        public static String CREDITS = "Narcoleptic Soccer Rush" + Environment.NewLine + Environment.NewLine +
                                        "Lead Programmer: " + Environment.NewLine + "Alex \"Vortex\" Marlow" + Environment.NewLine + Environment.NewLine +
                                        "Asst Programmer and Graphics: " + Environment.NewLine + "Sam \"Pixel\" Rivers" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                                        "Music and SFX:" + Environment.NewLine + "Incompetech.com" + Environment.NewLine + "Partners In Rhyme" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                                        "Special Thanks:" + Environment.NewLine + "Dana Brooks - For Posing to Be" + Environment.NewLine + "               The Streaker Sprite" + Environment.NewLine + "Robin Hale - Tester" + Environment.NewLine + "Morgan Price - Tester" + Environment.NewLine + Environment.NewLine + Environment.NewLine + "THANK YOU FOR PLAYING!" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                                        "We hope this game brought hope to" + Environment.NewLine + "narcoleptics and made them realize" + Environment.NewLine + "they could do anything..." + Environment.NewLine + Environment.NewLine + "...except drive." +
                                        Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine + "Press Z or ESC to exit";
    }
}
