/*
 * Plays all ten levels from the menu and checks the game-over page, the two stored score files and
 * the menu reached after it. Each level shows as "Level n: score", with the score truncated to a
 * whole number; the second test stores scores first and checks which of the stored and new values
 * survive.
 */
using System;
using System.Linq;
using Xunit;

namespace LineDrawPuzzle.Tests
{
    public class GameOverTests
    {
        /// <summary>
        /// score gets the zero-based index, so the line "Level 1: …" holds score(0).
        /// </summary>
        private static string[] Levels(Func<int, string> score) => Enumerable.Range(1, 10).Select(n => "Level " + n + ": " + score(n - 1)).ToArray();

        /// <summary>
        /// The int cast drops the fraction, so 266.7 gives "266".
        /// </summary>
        private static string Truncated(int level) => ((int)GamePage.highscoreInFloat[level]).ToString();

        [Fact]
        public void AfterLevelTenTheScoresAreListedAndSavedAndBackShowsThemOnTheMenu()
        {
            App app = Phone.Launch();
            Phone.Run(phone =>
            {
                phone.Tap("Start new game");
                phone.PlayAllLevels();
                var gameOver = Assert.IsType<GameOverPage>(app.RootFrame.Content);
                // Tolerance overload: the score must lie within 0.5 of 266, so its truncated line
                // reads 265 or 266.
                Assert.Equal(266, GamePage.highscoreInFloat[0], 0.5);
                Assert.Equal(Levels(Truncated), gameOver.listBoxRecentScores.Items);
                string total = ((int)GamePage.highscoreTotalInFloat).ToString();
                Assert.Equal("All levels: " + total, gameOver.txtBlockTotalAllLevs.Text);
                Assert.Equal(Enumerable.Range(0, 10).Select(Truncated), Phone.Stored("highscore.txt"));
                Assert.Equal(new[] { total }, Phone.Stored("highscoreTotal.txt"));

                phone.Back();
                var menu = Assert.IsType<MainPage>(app.RootFrame.Content);
                Assert.Equal(Levels(Truncated), menu.listBoxHighscore.Items);
                Assert.Equal("All levels: " + total, menu.txtHighScoreTotal.Text);
            });
        }

        [Fact]
        public void AGameOverStoredScoresKeepsTheLowerOfEachLevelAndTheTotalAsCompared()
        {
            App app = Phone.Launch();
            Phone.Run(phone =>
            {
                float[] stored = { 1, 99999, 99999, 99999, 99999, 99999, 99999, 99999, 99999, 1 };
                Phone.Store("highscore.txt", stored);
                Phone.Store("highscoreTotal.txt", 99999);
                app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                phone.Tap("Start new game");
                phone.PlayAllLevels();
                // A level stored at 1 stays "1"; every level stored at 99999 takes the new score,
                // truncated.
                string[] kept = Enumerable.Range(0, 10).Select(n => stored[n] == 1 ? "1" : Truncated(n)).ToArray();
                Assert.Equal(kept, Phone.Stored("highscore.txt"));
                // The stored total of 99999 stays in the file.
                Assert.Equal(new[] { "99999" }, Phone.Stored("highscoreTotal.txt"));

                Assert.True(phone.Tap("Return to menu"));
                var menu = Assert.IsType<MainPage>(app.RootFrame.Content);
                Assert.Equal(Levels(n => kept[n]), menu.listBoxHighscore.Items);
                Assert.Equal("All levels: 99999", menu.txtHighScoreTotal.Text);
            });
        }
    }
}
