// Starts the game as the phone would: the handset stand-in creates the window, launches the app
// and opens the page that the app's manifest names.
using LineDrawPuzzle;
using Microsoft.Phone;

using var handset = new Handset(new App(), "/MainPage.xaml");
handset.Run();
