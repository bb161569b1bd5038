/*
 * Checks what launching does and how the app answers the phone's lifecycle. The app copies theme
 * resources into static fields, registers the shared graphics device and opens on the menu. It
 * steps between menu and game with Back and routes exceptions thrown inside a game frame to its
 * UnhandledException handler.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Color;
using Xunit;

namespace LineDrawPuzzle.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheAppStartsOnTheMenu()
        {
            App app = Phone.Launch();
            Phone.Run(phone =>
            {
                // The theme statics hold the resource objects themselves, and the handset starts
                // in the dark theme.
                Assert.Same(app.Resources["PhoneAccentBrush"], App.accentBrush);
                Assert.True(App.isDarkTheme);
                Assert.Same(SharedGraphicsDeviceManager.Current, app.Services.GetService(typeof(IGraphicsDeviceService)));
                Assert.Equal("Content", app.Content.RootDirectory);
                Assert.NotNull(app.FrameworkDispatcherTimer);
                Assert.Same(app.RootFrame, app.RootVisual);
                var menu = Assert.IsType<MainPage>(app.RootFrame.Content);
                Assert.Equal("Start new game", menu.btnStartNewGame.Content);
                Assert.Equal("How to play", menu.btnHowTo.Content);
            });
        }

        [Fact]
        public void StartNewGameOpensTheGameAtLevelOne()
        {
            App app = Phone.Launch();
            Phone.Run(phone =>
            {
                Assert.True(phone.Tap("Start new game"));
                Assert.IsType<GamePage>(app.RootFrame.Content);
                phone.RunFrame();
                phone.RunFrame();
                // After two frames level one shows its two main dots in black, with the midpoint
                // between them still white.
                Assert.Equal(Color.Black, phone.Pixel(Phone.Levels[0][0]));
                Assert.Equal(Color.Black, phone.Pixel(Phone.Levels[0][1]));
                Assert.Equal(Color.White, phone.Pixel(new Vector2(225, 425)));
            });
        }

        [Fact]
        public void BackReturnsFromTheGameToTheMenuAndClosesTheAppThere()
        {
            App app = Phone.Launch();
            Phone.Run(phone =>
            {
                MainPage menu = (MainPage)app.RootFrame.Content;
                bool closing = false;
                // Back from the game returns to the same menu instance without closing the app;
                // Back on the menu then raises Closing.
                PhoneApplicationService.Current.Closing += (sender, e) => closing = true;
                phone.Tap("Start new game");
                phone.Back();
                Assert.Same(menu, app.RootFrame.Content);
                Assert.False(closing);
                phone.Back();
                Assert.True(closing);
            });
        }

        [Fact]
        public void LifecycleEventsReadTheThemeAgainAndReachTheApp()
        {
            App app = Phone.Launch();
            Phone.Run(phone =>
            {
                bool deactivated = false;
                PhoneApplicationService.Current.Deactivated += (sender, e) => deactivated = true;
                phone.Deactivate();
                Assert.True(deactivated);

                // The theme is changed in the resources while the app is deactivated. Activate
                // must read it again into the statics, replacing the brush and switching to the
                // light theme.
                var accent = new SolidColorBrush(Colors.White);
                app.Resources["PhoneAccentBrush"] = accent;
                app.Resources["PhoneDarkThemeVisibility"] = Visibility.Collapsed;
                app.Resources["PhoneLightThemeVisibility"] = Visibility.Visible;
                phone.Activate();
                Assert.Same(accent, App.accentBrush);
                Assert.False(App.isDarkTheme);
                Assert.True(App.isLightTheme);

                Exception reached = null;
                // The handler records the exception and marks it handled. The timer that throws it
                // is stopped after its single frame.
                app.UnhandledException += (sender, e) => { reached = e.ExceptionObject; e.Handled = true; };
                var timer = new GameTimer();
                timer.Update += (sender, e) => throw new InvalidOperationException("in a frame");
                timer.Start();
                phone.RunFrame();
                timer.Stop();
                // The message shows that the exception thrown inside Update is the one that
                // reached the app.
                Assert.Equal("in a frame", reached.Message);
            });
        }
    }
}
