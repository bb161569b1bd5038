/*
 * Checks the menu page. Its highscore list and total come from score files in isolated storage,
 * one value per line as the game-over page writes them. Its instructions panel opens and closes
 * through taps on the shared handset.
 */
using System;
using System.Linq;
using System.Windows;
using Xunit;

namespace LineDrawPuzzle.Tests
{
    public class MenuTests
    {
        [Fact]
        public void TheMenuListsTheStoredHighscoresAndNothingWhenNoneAreStored()
        {
            App app = Phone.Launch();
            Phone.Run(phone =>
            {
                // Launch empties storage first, so the first menu shows no rows, an empty total
                // and a zero total score.
                var empty = (MainPage)app.RootFrame.Content;
                Assert.Empty(empty.listBoxHighscore.Items);
                Assert.Equal("", empty.txtHighScoreTotal.Text);
                Assert.Equal(0, MainPage.currentHighscoreTotal);

                Phone.Store("highscore.txt", 266, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200);
                Phone.Store("highscoreTotal.txt", 7466);
                // Scores are read when the menu is navigated to, so a fresh navigation picks up
                // the stored files. Ten values give ten rows, labelled Level 1 to Level 10.
                app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                var menu = (MainPage)app.RootFrame.Content;
                Assert.Equal(new[] { "Level 1: 266", "Level 2: 400" }, menu.listBoxHighscore.Items.Take(2));
                Assert.Equal("Level 10: 1200", menu.listBoxHighscore.Items[9]);
                Assert.Equal(10, menu.listBoxHighscore.Items.Count);
                Assert.Equal("All levels: 7466", menu.txtHighScoreTotal.Text);
                Assert.Equal(7466, MainPage.currentHighscoreTotal);
            });
        }

        [Fact]
        public void HowToPlayShowsTheInstructionsUntilBackOrStartGame()
        {
            App app = Phone.Launch();
            Phone.Run(phone =>
            {
                var menu = (MainPage)app.RootFrame.Content;
                // Tapping Back by its label reports false while the instructions are hidden and
                // true once they show.
                Assert.False(phone.Tap("Back"));
                Assert.True(phone.Tap("How to play"));
                Assert.Equal(Visibility.Visible, menu.grid1.Visibility);
                Assert.StartsWith("1. Press a dot and hold", menu.textBlock2.Text);
                Assert.True(phone.Tap("Back"));
                Assert.Equal(Visibility.Collapsed, menu.grid1.Visibility);

                phone.Tap("How to play");
                // Start game works from inside the instructions, and going back afterwards finds
                // the same menu instance with the panel closed.
                Assert.True(phone.Tap("Start game"));
                Assert.IsType<GamePage>(app.RootFrame.Content);
                phone.Back();
                Assert.Same(menu, app.RootFrame.Content);
                Assert.Equal(Visibility.Collapsed, menu.grid1.Visibility);
            });
        }
    }
}
