/*
 * Menu page. The constructor colours controls from the App theme fields, fills in the instruction
 * text and loads the stored per-level scores and total from isolated storage. The total is then
 * parsed back out of the displayed text into the static currentHighscoreTotal, which GameOverPage
 * compares against when it saves. grid1 is shown by btnHowTo and hidden by button1 and on every
 * navigation to the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.IO;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System.Windows.Threading;

namespace LineDrawPuzzle
{
    public partial class MainPage : PhoneApplicationPage
    {
        private IsolatedStorageFile gameStorage;
        public static List<float> highScoreFromGame;
        /// <summary>
        /// Set only in the constructor, so it reflects the stored file as of the last time a
        /// MainPage was built.
        /// </summary>
        public static float currentHighscoreTotal;
        public MainPage()
        {
            InitializeComponent();

            

            gameStorage = IsolatedStorageFile.GetUserStoreForApplication();
            if (App.isDarkTheme)
            {
                grid1.Background = new SolidColorBrush(Colors.Black);
                listBoxHighscore.Foreground = new SolidColorBrush(Colors.White);
                textBlock2.Foreground = new SolidColorBrush(Colors.White);
                txtHighScoreTotal.Foreground = new SolidColorBrush(Colors.White);
            }
            if (App.isLightTheme)
            {
                grid1.Background = new SolidColorBrush(Colors.White);
                listBoxHighscore.Foreground = new SolidColorBrush(Colors.Black);
                textBlock2.Foreground = new SolidColorBrush(Colors.Black);
                txtHighScoreTotal.Foreground = new SolidColorBrush(Colors.Black);

            }

            button1.Foreground = App.accentBrush;
            button1.BorderBrush = App.accentBrush;
            btnHowTo.Foreground = App.accentBrush;
            btnHowTo.BorderBrush = App.accentBrush;
            btnStartGame.Foreground = App.accentBrush;
            btnStartGame.BorderBrush = App.accentBrush;
            btnStartNewGame.Foreground = App.accentBrush;
            btnStartNewGame.BorderBrush = App.accentBrush;
            PageTitle.Foreground = App.accentBrush;

            textBlock2.Text = "1. Press a dot and hold \n2. Drag finger to another dot \n3. Release finger \n4. Tap the \"add dot\"-symbol to add a support dot. \n5. All lines must originate from a main dot.\n\nThe main goal is to connect all dots\n"+
                "using as short line-length as possible.";

            LoadHighscore();
            
            // The label prefix is stripped before parsing, so "All levels: 57" gives 57; if the
            // text does not parse, for example when the total file was missing, the total becomes
            // 0.
            if (!float.TryParse(txtHighScoreTotal.Text.Replace("All levels: ", ""), out currentHighscoreTotal))
            {
              
                currentHighscoreTotal = 0;
            }
            

        }

        /// <summary>
        /// Starts a game by navigating to GamePage.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/GamePage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Hides grid1 each time the page is shown, including on return by Back.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            grid1.Visibility = System.Windows.Visibility.Collapsed;
           
        }

        /// <summary>
        /// Reads ten lines whatever the file length; a null read past the end joins as empty text,
        /// giving labels such as "Level 7: ".
        /// </summary>
        private void LoadHighscore()
        {
            int levelCounter = 1;
            try
            {


                using (IsolatedStorageFileStream storeFile = new IsolatedStorageFileStream("GameFiles\\highscore.txt", FileMode.Open, gameStorage))
                {
                    long n = 10;
                    using (StreamReader reader = new StreamReader(storeFile))
                    {
                        while (n > 0)
                        {
                            listBoxHighscore.Items.Add("Level " + (levelCounter).ToString() + ": " + reader.ReadLine());
                            n--;
                            levelCounter++;
                        }
                    }
                }
            }
            catch { }
            
            try
            {

                using (IsolatedStorageFileStream storeFile = new IsolatedStorageFileStream("GameFiles\\highscoreTotal.txt", FileMode.Open, gameStorage))
                {
                    using (StreamReader reader = new StreamReader(storeFile))
                    {
                        
                            // Only the first line of the total file is used.
                            txtHighScoreTotal.Text = "All levels: " + reader.ReadLine();
                        
                    }
                }

            }
            catch { }
        }

        private void btnHowTo_Click(object sender, RoutedEventArgs e)
        {
            // Shows the instructions panel.
            grid1.Visibility = System.Windows.Visibility.Visible;

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            grid1.Visibility = System.Windows.Visibility.Collapsed;
        }
    }

    
}
