/*
 * Drives level play through the shared handset. Each test launches a fresh app and starts a game
 * from the menu. It then feeds touch states frame by frame and checks the result in two ways:
 * back-buffer pixel colours, and the text printed by taps on the question mark or the arrow. Level
 * one's two dots sit straight above one another, so a single line between them passes through
 * Between. Pixel checks there show whether a line is drawn and in which colour.
 */
using Microsoft.Phone;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace LineDrawPuzzle.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Printed by the question mark while no line has been scored on the level, and again after
        /// Clear.
        /// </summary>
        private const string Hint = "Select a dot and draw a line to another dot.";
        /// <summary>
        /// Printed by the arrow while the main dots are not yet all joined.
        /// </summary>
        private const string Refused = "A line must be connected to each main dot.";
        /// <summary>
        /// Grey is the colour of a support dot. ArrowBlue is the arrow once the level can be left;
        /// before that it is white.
        /// </summary>
        private static readonly Color SteelBlue = Color.SteelBlue, Grey = new Color(128, 128, 128), ArrowBlue = new Color(30, 90, 200);
        private static readonly Vector2[] One = Phone.Levels[0];
        /// <summary>
        /// SupportDot is where a newly added support dot appears. Between is the midpoint of level
        /// one's dots: (225, 292) and (225, 558) give (225, 425).
        /// </summary>
        private static readonly Vector2 SupportDot = new Vector2(255, 415), Between = new Vector2(225, 425);

        private static void StartGame(Handset phone)
        {
            phone.Tap("Start new game");
            phone.RunFrame();
        }

        /// <summary>
        /// Taps at a point and returns what that tap printed, message boxes included, trimmed so it
        /// can be compared as plain text.
        /// </summary>
        private static string Said(Handset phone, Vector2 at) => Phone.Printed(() => phone.Tap(at)).Trim();

        [Fact]
        public void ALineStartsOnlyNearAMainDotAndIsKeptOnlyOnAnotherDotAfterItsRedLine()
        {
            Phone.Launch();
            Phone.Run(phone =>
            {
                StartGame(phone);
                // First attempt: a press and one move on the first dot, then a release on the
                // second with no move in between, so no red line is drawn along the way.
                phone.Touch(TouchLocationState.Pressed, One[0]);
                phone.RunFrame();
                phone.Touch(TouchLocationState.Moved, One[0]);
                phone.RunFrame();
                phone.Touch(TouchLocationState.Released, One[1]);
                phone.RunFrame();
                // A drag that starts away from every main dot leaves no line, and neither does one
                // from a dot that ends in empty space.
                phone.Drag(new Vector2(100, 100), new Vector2(400, 100));
                phone.Drag(One[0], new Vector2(400, 600));
                // This line leaves the first dot, comes back and is released on its own start dot,
                // so it is dropped.
                phone.Touch(TouchLocationState.Pressed, One[0]);
                phone.RunFrame();
                foreach (Vector2 at in new[] { One[0] + new Vector2(0, 20), One[0] + new Vector2(0, 100), One[0] })
                {
                    phone.Touch(TouchLocationState.Moved, at);
                    phone.RunFrame();
                }
                phone.Touch(TouchLocationState.Released, One[0]);
                phone.RunFrame();
                phone.Drag(One[1], new Vector2(400, 600));
                // No attempt left a line: the midpoint is still white and no score has been
                // printed.
                Assert.Equal(Color.White, phone.Pixel(Between));
                Assert.Equal(Hint, Said(phone, Phone.Question));
            });
        }

        [Fact]
        public void ALineIsDrawnRedWhileDraggedThenSteelBlueAndItsLengthIsTheScore()
        {
            Phone.Launch();
            Phone.Run(phone =>
            {
                StartGame(phone);
                Assert.Equal(Hint, Said(phone, Phone.Question));
                phone.Touch(TouchLocationState.Pressed, One[0]);
                phone.RunFrame();
                // The drag shows red once the finger is 180 px below the first dot, at (225, 472),
                // since the line then crosses the midpoint at y = 425.
                phone.Touch(TouchLocationState.Moved, One[0] + new Vector2(0, 20));
                phone.RunFrame();
                phone.Touch(TouchLocationState.Moved, One[0] + new Vector2(0, 180));
                phone.RunFrame();
                Assert.Equal(Color.Red, phone.Pixel(Between));
                phone.Touch(TouchLocationState.Released, One[1]);
                phone.RunFrame();
                phone.RunFrame();
                Assert.Equal(SteelBlue, phone.Pixel(Between));
                // The score is the line's length, 558 − 292 = 266 px.
                Assert.Equal("Current score for this level is: 266.\nShortest distance makes you a winner!", Said(phone, Phone.Question));
            });
        }

        [Fact]
        public void ASupportDotIsAddedDraggedEndsALineAndThenStaysInPlace()
        {
            Phone.Launch();
            Phone.Run(phone =>
            {
                StartGame(phone);
                phone.Tap(Phone.AddDot);
                // Adding a support dot paints it grey at SupportDot.
                Assert.Equal(Grey, phone.Pixel(SupportDot));
                var moved = new Vector2(300, 500);
                // A drag from a fresh support dot moves it: the old spot turns white and the new
                // one grey.
                phone.Drag(SupportDot, moved);
                Assert.Equal(Color.White, phone.Pixel(SupportDot));
                Assert.Equal(Grey, phone.Pixel(moved));

                // A line may end on a support dot, and its length sets the score: from (225, 292)
                // to (300, 500) is √(75² + 208²) ≈ 221.1, shown as 221.
                phone.Drag(One[0], moved);
                Assert.StartsWith("Current score for this level is: 221.", Said(phone, Phone.Question));
                // Once a line ends on it, the support dot stays where it is when dragged.
                phone.Drag(moved, new Vector2(350, 600));
                Assert.Equal(Grey, phone.Pixel(moved));
                Assert.Equal(Color.White, phone.Pixel(new Vector2(350, 600)));
            });
        }

        [Fact]
        public void ClearRemovesTheLinesAndSupportDotsAndTheScore()
        {
            Phone.Launch();
            Phone.Run(phone =>
            {
                StartGame(phone);
                phone.Tap(Phone.AddDot);
                // Chain joins level one's two dots with one line, so Clear has a line, a support
                // dot and a score to remove.
                phone.Chain(One);
                phone.Tap(Phone.Clear);
                Assert.Equal(Color.White, phone.Pixel(Between));
                Assert.Equal(Color.White, phone.Pixel(SupportDot));
                Assert.Equal(Hint, Said(phone, Phone.Question));
            });
        }

        [Fact]
        public void TheNextLevelOpensOnlyWhenEveryMainDotIsConnected()
        {
            Phone.Launch();
            Phone.Run(phone =>
            {
                StartGame(phone);
                // Before any line the arrow is white and tapping it prints the refusal, while the
                // main dots are drawn black.
                Assert.Equal(Color.White, phone.Pixel(Phone.Arrow));
                Assert.Equal(Refused, Said(phone, Phone.Arrow));
                Assert.Equal(Color.Black, phone.Pixel(One[0]));

                // Joining both dots turns the arrow blue, and tapping it advances to level two.
                phone.Chain(One);
                Assert.Equal(ArrowBlue, phone.Pixel(Phone.Arrow));
                phone.Tap(Phone.Arrow);
                // A deactivate and activate between levels keeps the level-one score within half a
                // point of 266, and the question text is back to the hint.
                phone.Deactivate();
                phone.Activate();
                Assert.Equal(266, GamePage.highscoreInFloat[0], 0.5);
                Assert.Equal(Hint, Said(phone, Phone.Question));

                Vector2[] two = Phone.Levels[1];
                Assert.Equal(Color.Black, phone.Pixel(two[2]));
                // A chain through all three level-two dots lets the arrow pass with nothing
                // printed.
                phone.Chain(two);
                Assert.Equal("", Said(phone, Phone.Arrow));

                Vector2[] three = Phone.Levels[2];
                // Two separate lines give every level-three dot a line, yet the arrow still
                // refuses, even after a deactivate and activate. The lines survive that, since
                // adding only the join between the two pairs is then enough to pass.
                phone.Drag(three[0], three[1]);
                phone.Drag(three[2], three[3]);
                phone.Deactivate();
                phone.Activate();
                Assert.Equal(Refused, Said(phone, Phone.Arrow));
                phone.Drag(three[1], three[2]);
                Assert.Equal("", Said(phone, Phone.Arrow));

                // On level four all six dots are joined to one support dot rather than to each
                // other, and this also counts as connected. Level five's dots then appear, and
                // four scores have been kept, one per level passed.
                phone.Tap(Phone.AddDot);
                foreach (Vector2 dot in Phone.Levels[3]) phone.Drag(dot, SupportDot);
                Assert.Equal("", Said(phone, Phone.Arrow));
                Assert.Equal(Color.Black, phone.Pixel(Phone.Levels[4][0]));
                Assert.Equal(4, GamePage.highscoreInFloat.Count);
            });
        }
    }
}
