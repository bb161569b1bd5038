/*
 * Shows the scores of the game just finished and saves the best ones to isolated storage. The
 * constructor colours controls from the App theme fields and lists one line per value in
 * GamePage.highscoreInFloat. It shows the truncated total, then calls LoadHighscore and then
 * SaveHighscore. That order matters: SaveHighscore opens highscore.txt with FileMode.Create, which
 * empties it, so the old values must already sit in highScoreList. For each level the smaller of
 * the new and stored values is kept, while for the total the larger one is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.IO;

namespace LineDrawPuzzle
{
    public partial class GameOverPage : PhoneApplicationPage
    {

        /// <summary>
        /// 1-based level number used in the list labels.
        /// </summary>
        int levelCounter;
        /// <summary>
        /// Raw lines from highscore.txt; entries are null where the file had fewer lines than were
        /// read.
        /// </summary>
        List<object> highScoreList;

        public GameOverPage()
        {
            InitializeComponent();
            btnReturnToMenu.Foreground = App.accentBrush;
            btnReturnToMenu.BorderBrush = App.accentBrush;
            PageTitle.Foreground = App.accentBrush;

            if (App.isDarkTheme)
            {
                listBoxRecentScores.Foreground = new SolidColorBrush(Colors.White);
                txtBlockTotalAllLevs.Foreground = new SolidColorBrush(Colors.White);
            }
            if (App.isLightTheme)
            {
                listBoxRecentScores.Foreground = new SolidColorBrush(Colors.Black);
                txtBlockTotalAllLevs.Foreground = new SolidColorBrush(Colors.Black);
            }

            

            levelCounter = 1;
            highScoreList = new List<object>();

           

            // Each value has its fraction dropped for display, for example 123.9 becomes "Level 1:
            // 123".
            foreach (float item in GamePage.highscoreInFloat)
            {
                listBoxRecentScores.Items.Add("Level " + levelCounter.ToString() + ": " + Truncate(item));
                levelCounter++;
            }
            txtBlockTotalAllLevs.Text = "All levels: " + (Truncate(GamePage.highscoreTotalInFloat)).ToString();
            LoadHighscore();

            SaveHighscore();
        }
     

        /// <summary>
        /// From the results page, Back goes forward to the menu instead of returning to the
        /// finished game, so the Back key's own navigation is cancelled.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Pressing Back from any other source leaves the default back navigation in place.
            if (NavigationService.CurrentSource.ToString().Equals("/GameOverPage.xaml") || NavigationService.CurrentSource.ToString().Equals("/GamePage.xaml"))
            {
                e.Cancel = true;
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            }
        }

        private void btnReturnToMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }


        private void SaveHighscore()
        {
           int counter = 0;
           IsolatedStorageFile storageFile = IsolatedStorageFile.GetUserStoreForApplication();

           storageFile.CreateDirectory("GameFiles");

                // FileMode.Create replaces any existing total, so only the single chosen value
                // remains.
                using (IsolatedStorageFileStream storeFile = new IsolatedStorageFileStream("GameFiles\\highscoreTotal.txt", FileMode.Create, storageFile))
                {
                    using (StreamWriter writer = new StreamWriter(storeFile))
                    {
                        // Compares the truncated new total with the total MainPage read at startup
                        // and writes the larger one; for example, new 57.8 becomes 57, and with 60
                        // stored, 60 is written.
                        if (Truncate(GamePage.highscoreTotalInFloat) > MainPage.currentHighscoreTotal)
                        {
                            writer.WriteLine(Truncate(GamePage.highscoreTotalInFloat));
                        }
                        else
                        {
                            writer.WriteLine(MainPage.currentHighscoreTotal);
                        }
                       
                    }
                }


                using (IsolatedStorageFileStream storeFile = new IsolatedStorageFileStream("GameFiles\\highscore.txt", FileMode.Create, storageFile))
                {
                    using (StreamWriter writer = new StreamWriter(storeFile))
                    {
                        // counter steps through the stored list in step with the levels; levels
                        // beyond the stored entries are written as their new truncated value.
                        foreach (float item in GamePage.highscoreInFloat)
                        {
                            // Only element 0 is checked for null; a missing first line means
                            // counter never advances, so every level is written as its new value.
                            if (highScoreList.Count() > counter && highScoreList.ElementAt(0) != null)
                            {
                                // The untruncated new value is compared with the stored one.
                                // Example: new 40.6 against stored 41 writes 40, while new 41.5
                                // against 41 writes 41.
                                if (item < float.Parse(highScoreList[counter].ToString()))
                                {
                                    writer.WriteLine(Truncate(item));
                                }
                                else
                                {
                                    writer.WriteLine(float.Parse(highScoreList[counter].ToString()));
                                }
                                counter++;
                            }
                            else
                            {
                                writer.WriteLine(Truncate(item));
                            }

                        }
                    }
                }
            }


        /// <summary>
        /// Calls ReadLine exactly ten times; past the end of the file it returns null, so the list
        /// still gets ten entries. If the file is missing, the exception is swallowed and the list
        /// stays empty.
        /// </summary>
        private void LoadHighscore()
        {
           
            int n = 10;

            IsolatedStorageFile storageFile = IsolatedStorageFile.GetUserStoreForApplication();
            try
            {
                using (IsolatedStorageFileStream storeFile = new IsolatedStorageFileStream("GameFiles\\highscore.txt", FileMode.Open, storageFile))
                {
                    using (StreamReader reader = new StreamReader(storeFile))
                    {
                        while (n > 0)
                        {
                            highScoreList.Add(reader.ReadLine());
                            n--;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Drops the fraction toward zero by going through decimal, so 9.99 becomes 9 and -2.7
        /// becomes -2.
        /// </summary>
        private float Truncate(float value)
        {
            return float.Parse(decimal.Truncate(Convert.ToDecimal(value)).ToString());
        }
    }
}
