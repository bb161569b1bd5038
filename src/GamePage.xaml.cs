/*
 * Runs one screen of a dot-joining puzzle on a Windows Phone page that shares its graphics device
 * with XNA. Each level places up to ten main dots, and the player drags lines between them,
 * optionally ending on movable support dots, trying to touch every main dot with the least total
 * line length. A GameTimer drives OnUpdate, which reads touches to press buttons, pick a start
 * dot, drag support dots and pick an end dot, and OnDraw, which draws the scene and the red
 * preview line and stores a finished line. Both handlers share the start and end dot fields, the
 * line list and the touch state, so a line is stored only on a draw after a release has set its
 * end. Pressing the next-level button while IsAllDotsConnected holds records the level's length in
 * static score lists, clears the board and loads the next layout, and after level ten the page
 * moves to the game-over page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;


namespace LineDrawPuzzle
{
    public partial class GamePage : PhoneApplicationPage
    {
        /// <summary>
        /// The application's shared content manager, taken in the constructor; textures are loaded
        /// through it each time the page is entered.
        /// </summary>
        ContentManager contentManager;
        GameTimer timer;
        SpriteBatch spriteBatch;
        Texture2D dot, helpDot, background, clearButton, addPointButton, nextLevelButton, currentLinesCheck;
        /// <summary>
        /// Button positions are the top-left corners where the textures are drawn; each matching
        /// Centre field is filled in OnNavigatedTo from the texture size and is what touch hit
        /// tests measure against.
        /// </summary>
        private Vector2 currentLinesCheckPos = new Vector2(361, 1), currentLinesCheckPosCentre;

        private Vector2 clearButtonPos = new Vector2(41, 1), clearButtonPosCentre;

        private Vector2 addPointButtonPos = new Vector2(201, 1), addPointButtonPosCentre;

        /// <summary>
        /// Sits near the bottom of the screen, while the other three buttons share the top row.
        /// </summary>
        private Vector2 nextLevelButtonPos = new Vector2(201, 720), nextLevelButtonPosCentre;

        /// <summary>
        /// Top-left positions of the current level's main dots from GetPointCordByLevel; a dot the
        /// level does not use stays at zero.
        /// </summary>
        private Vector2 dot1Pos, dot2Pos, dot3Pos, dot4Pos, dot5Pos, dot6Pos, dot7Pos, dot8Pos, dot9Pos, dot10Pos;
        /// <summary>
        /// Centres of the ten dots, found by adding half the dot texture size to each top-left
        /// position.
        /// </summary>
        private Vector2 dot1PosCentre, dot2PosCentre, dot3PosCentre, dot4PosCentre, dot5PosCentre, dot6PosCentre, dot7PosCentre, dot8PosCentre, dot9PosCentre, dot10PosCentre;

        /// <summary>
        /// Sum of the straight-line lengths of every line stored in this level; it is the level's
        /// score, reset by ClearLinesAndSupportdots.
        /// </summary>
        private float lengthOfLinesSum = 0;

        /// <summary>
        /// Zero means no game has started yet; AssignDots turns it into 1, and a value above 10
        /// ends the game.
        /// </summary>
        private int level = 0;

        /// <summary>
        /// An X of zero marks that no start or end dot is chosen; every main dot that AssignDots
        /// keeps has a positive X, so the marker cannot clash with a real dot.
        /// </summary>
        Vector2 startDot = new Vector2(0, 0);
        Vector2 endDot = new Vector2(0, 0);

        /// <summary>
        /// Recomputed for each support dot as touches are checked, so it carries no meaning from
        /// one touch or frame to the next.
        /// </summary>
        bool dragging = false;
        /// <summary>
        /// Set by DrawCurrentLine once a preview line has been drawn, and cleared on a new press or
        /// when a line is stored; both picking an end main dot and storing a line need it.
        /// </summary>
        bool currentLineBeeingDrawn = false;        

        PrimitiveBatch primitiveBatch;

        /// <summary>
        /// Filled by OnUpdate and read again by OnDraw, so drawing uses the touch state from the
        /// most recent update.
        /// </summary>
        TouchCollection touches;

        /// <summary>
        /// Centres of the current level's main dots; rebuilt by each AssignDots call.
        /// </summary>
        ICollection<Vector2> pointPoisitionCollection;
        /// <summary>
        /// Flat list of line endpoints in start, end pairs, so its count is always even; drawing
        /// and IsAllDotsConnected read it two entries at a time or by position.
        /// </summary>
        ICollection<Vector2> permanentLinesCordsCollection;
        /// <summary>
        /// Top-left spawn positions of added support dots; it is added to and cleared together with
        /// the changeable list.
        /// </summary>
        List<Vector2> supportDotCordsCollection;

        /// <summary>
        /// Centres of the support dots as they are now; dragging moves them, and a line may end on
        /// one of them.
        /// </summary>
        List<Vector2> supportDotCordsCollectionChangable;

        /// <summary>
        /// Static so they outlive this page; the score for each finished level and their sum.
        /// </summary>
        public static List<float> highscoreInFloat;
        public static float highscoreTotalInFloat;

        public GamePage()
        {
            InitializeComponent();

            contentManager = (Application.Current as App).Content;
            this.timer = new GameTimer();
            // 333333 ticks is about 33.3 ms, so the timer raises Update and Draw about 30 times a
            // second.
            this.timer.UpdateInterval = TimeSpan.FromTicks(333333);
            this.timer.Update += OnUpdate;
            this.timer.Draw += OnDraw;
        }
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // The device must be in sharing mode before any XNA drawing on this page; both batches
            // are created after this and disposed again in OnNavigatedFrom.
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
            primitiveBatch = new PrimitiveBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);

            this.spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
            this.background = this.contentManager.Load<Texture2D>("grid");
            this.dot = this.contentManager.Load<Texture2D>("blackDotV2");
            this.helpDot = this.contentManager.Load<Texture2D>("supportDotV2");
            this.clearButton = this.contentManager.Load<Texture2D>("clearSymbol");
            // Centre is the top-left position plus half the texture size, using integer division,
            // so an odd width loses half a pixel.
            this.clearButtonPosCentre = clearButtonPos + new Vector2(clearButton.Width / 2, clearButton.Height / 2);
            this.addPointButton = this.contentManager.Load<Texture2D>("addDotSymbols");
            this.addPointButtonPosCentre = addPointButtonPos + new Vector2(addPointButton.Width / 2, addPointButton.Height / 2);
            this.nextLevelButton = this.contentManager.Load<Texture2D>("nextLevelArrow");
            this.nextLevelButtonPosCentre = nextLevelButtonPos + new Vector2(nextLevelButton.Width / 2, nextLevelButton.Height / 2);
            this.currentLinesCheck = this.contentManager.Load<Texture2D>("questionSymnol");
            this.currentLinesCheckPosCentre = currentLinesCheckPos + new Vector2(currentLinesCheck.Width / 2, currentLinesCheck.Height / 2);

            // The per-level scores and their total are static, so the closing page can read them.
            // They restart from empty when a new game starts, not when this page is entered again.
            // The lists must exist before the timer starts, because OnUpdate and OnDraw read them
            // on the first tick. Entering the page again keeps the level's lines and dots.
            if (level == 0)
            {
                highscoreInFloat = new List<float>();
                highscoreTotalInFloat = 0;
                permanentLinesCordsCollection = new List<Vector2>();
                supportDotCordsCollection = new List<Vector2>();
                supportDotCordsCollectionChangable = new List<Vector2>();
            }

            // Runs on every entry: on the first it moves level from 0 to 1, and on later entries
            // it rebuilds the dots of the level already reached.
            AssignDots();

            this.timer.Start();

            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Fills the ten dot fields for the current level, derives their centres, and rebuilds the
        /// main dot list from the dots that have a position. Any dot with zero X or zero Y is left
        /// out, which is how a level with fewer than ten dots is expressed.
        /// </summary>
        private void AssignDots()
        {
            if (level == 0)
            {
                level = 1;
            }
            if (level > 0)
            {
                dot1Pos = GetPointCordByLevel(level, 1);
                dot2Pos = GetPointCordByLevel(level, 2);
                dot3Pos = GetPointCordByLevel(level, 3);
                dot4Pos = GetPointCordByLevel(level, 4);
                dot5Pos = GetPointCordByLevel(level, 5);
                dot6Pos = GetPointCordByLevel(level, 6);
                dot7Pos = GetPointCordByLevel(level, 7);
                dot8Pos = GetPointCordByLevel(level, 8);
                dot9Pos = GetPointCordByLevel(level, 9);
                dot10Pos = GetPointCordByLevel(level, 10);
            }

            // For example, level 1's first dot sits at (200, 267), so its centre is (200 + w/2,
            // 267 + h/2) for a dot texture of width w and height h.
            dot1PosCentre = dot1Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot2PosCentre = dot2Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot3PosCentre = dot3Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot4PosCentre = dot4Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot5PosCentre = dot5Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot6PosCentre = dot6Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot7PosCentre = dot7Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot8PosCentre = dot8Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot9PosCentre = dot9Pos + new Vector2(dot.Width / 2, dot.Height / 2);
            dot10PosCentre = dot10Pos + new Vector2(dot.Width / 2, dot.Height / 2);

            this.pointPoisitionCollection = new List<Vector2>();

            // GetPointCordByLevel returns zero for dots a level does not define, so only the
            // level's real dots reach the list; at level 11 none do and the list ends up empty.
            if (dot1Pos.X > 0 && dot1Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot1PosCentre);
            }
            if (dot2Pos.X > 0 && dot2Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot2PosCentre);
            }
            if (dot3Pos.X > 0 && dot3Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot3PosCentre);
            }
            if (dot4Pos.X > 0 && dot4Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot4PosCentre);
            }
            if (dot5Pos.X > 0 && dot5Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot5PosCentre);
            }
            if (dot6Pos.X > 0 && dot6Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot6PosCentre);
            }
            if (dot7Pos.X > 0 && dot7Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot7PosCentre);
            }
            if (dot8Pos.X > 0 && dot8Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot8PosCentre);
            }
            if (dot9Pos.X > 0 && dot9Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot9PosCentre);
            }
            if (dot10Pos.X > 0 && dot10Pos.Y > 0)
            {
                this.pointPoisitionCollection.Add(dot10PosCentre);
            }
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            // The timer stops first so that no update or draw runs on batches that are about to be
            // disposed.
            this.timer.Stop();
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
            // OnNavigatedTo makes both batches again.
            this.spriteBatch.Dispose();
            this.primitiveBatch.Dispose();
            base.OnNavigatedFrom(e);
        }

        private void OnUpdate(object sender, GameTimerEventArgs e)
        {
            // Stored in the field so OnDraw can reuse the same touch state for the preview line
            // and for storing a line.
            touches = TouchPanel.GetState();

            foreach (var touch in touches)
            {
                Vector2 touchPosition = new Vector2(touch.Position.X, touch.Position.Y);

                if (touches.Count > 0)
                {
                    if (touch.State == TouchLocationState.Pressed)
                    {                        
                        // A new touch keeps no end dot or preview from a touch that ended without
                        // a line, such as one released on the dot it started from.
                        endDot.X = 0;
                        // Clearing this flag means a release can pick an end main dot only after a
                        // fresh preview has been drawn during this touch.
                        endDot.Y = 0;
                        currentLineBeeingDrawn = false;
                        // startDot is cleared when the press lies more than about 44.7 px (square
                        // root of 2000) from any one of the main dots.
                        foreach (var dot in pointPoisitionCollection)
                        {
                            if (Vector2.DistanceSquared(dot, touch.Position) > 2000)
                            {
                                startDot.X = 0;
                                startDot.Y = 0;                                
                            }
                        }
                        // Each button counts as hit within about 34.6 px (square root of 1200) of
                        // its centre.
                        if (Vector2.DistanceSquared(clearButtonPosCentre, touch.Position) < 1200)
                        {
                            ClearLinesAndSupportdots();
                        }
                        if (Vector2.DistanceSquared(currentLinesCheckPosCentre, touch.Position) < 1200)
                        {
                            // A sum of zero means no line has been stored this level, or the board
                            // was just cleared.
                            if (this.lengthOfLinesSum == 0)
                            { 
                            MessageBox.Show("Select a dot and draw a line to another dot.");
                            }
                            else
                            {
                                // The score is shown without its fraction, for example 412.9 shows
                                // as 412.
                                MessageBox.Show("Current score for this level is: " + Truncate(this.lengthOfLinesSum) + ".\nShortest distance makes you a winner!");
                            }
                        }
                        if (Vector2.DistanceSquared(nextLevelButtonPosCentre, touch.Position) < 1200)
                        {
                            // Moving on records this level's length in the static lists, clears
                            // lines and support dots, raises the level and loads its dots, in that
                            // order, so the score is read before it is reset.
                            if (IsAllDotsConnected())
                            {
                                highscoreInFloat.Add(this.lengthOfLinesSum);
                                highscoreTotalInFloat += this.lengthOfLinesSum;
                                ClearLinesAndSupportdots();
                                // After level 10 this gives 11, for which AssignDots finds no
                                // dots, and isGameOver at the end of this update navigates away.
                                level = level + 1;
                                AssignDots();
                            }
                            else
                            {
                                MessageBox.Show("A line must be connected to each main dot.");
                            }
                            
                        }                        
                    }
                    
                    
                    
                    if (touch.State == TouchLocationState.Moved)
                    {
                        foreach (var dot in pointPoisitionCollection)
                        {
                            // A main dot counts as touched within about 31.6 px (square root of
                            // 1000) of its centre.
                            if (Vector2.DistanceSquared(dot, touch.Position) < 1000)
                            {
                                // Only the first main dot touched while no start is held becomes
                                // the start; later dots crossed during the same drag do not
                                // replace it.
                                if (startDot.X == 0)
                                {
                                    startDot = dot;
                                    dragging = false;
                                }
                            }
                        }
                        // In practice this makes one pass over the support dots: with three of
                        // them, j starts at 3 and the inner loop runs three times, leaving i at 3;
                        // then j is 2, i is greater, and the loop stops. i is the index of the dot
                        // the inner loop is on.
                        int i = 0;
                        for (int j = supportDotCordsCollectionChangable.Count(); j > 0; j--)
                        {
                            if (i > j)
                            {
                                break;
                            }
                            // The loop walks a copy, because the body writes into the list by
                            // index, and changing a List<T> while walking it with foreach throws.
                            foreach (var dot in supportDotCordsCollectionChangable.ToList())
                            {
                                // A support dot can be grabbed within about 44.7 px (square root
                                // of 2000), a wider reach than for main dots.
                                if (Vector2.DistanceSquared(dot, touch.Position) < 2000)
                                {
                                    dragging = true;
                                }
                                else
                                {
                                    dragging = false;
                                }

                                // Support dots move only while no start main dot is held, so
                                // dragging a line out of a main dot never drags a support dot with
                                // it.
                                if (dragging && startDot.X <= 0)
                                {
                                    if (permanentLinesCordsCollection.Count() > 0)
                                    {
                                        // The match is on exact position: once a stored line ends
                                        // on a support dot, that dot's position is in the line
                                        // list and it can no longer be moved.
                                        if (!permanentLinesCordsCollection.Contains(supportDotCordsCollectionChangable[i]))
                                        {
                                            // Every support dot within reach of the touch is moved
                                            // to the touch position, which becomes its new centre.
                                            supportDotCordsCollectionChangable[i] = touchPosition;
                                        }
                                    }
                                    else
                                    {
                                        supportDotCordsCollectionChangable[i] = touchPosition;
                                    }
                                }
                                i++;
                            }
                        }
                        
                    }


                    if (touch.State == TouchLocationState.Released)
                    {
                        if (Vector2.DistanceSquared(addPointButtonPosCentre, touch.Position) < 1200)
                        {
                            // New support dots always appear at top-left (240, 400); the
                            // changeable list keeps the centre, half a support dot texture further
                            // in.
                            supportDotCordsCollection.Add(new Vector2(240, 400));
                            supportDotCordsCollectionChangable.Add(new Vector2(240, 400) + new Vector2(helpDot.Width / 2, helpDot.Height / 2));
                        }                        

                        foreach (var dot in pointPoisitionCollection)
                        {
                            // A main dot counts as the end within about 38.7 px (square root of
                            // 1500), and only if a start is held and a preview has been drawn.
                            if (Vector2.DistanceSquared(dot, touch.Position) < 1500)
                            {
                                if (startDot.X > 0 && startDot.Y > 0 && currentLineBeeingDrawn)
                                {                                    
                                    endDot = dot;
                                }
                            }
                        }

                        // A support dot counts as the end within about 31.6 px, and only needs a
                        // start dot held; the preview check happens when OnDraw stores the line.
                        foreach (var dot in supportDotCordsCollectionChangable)
                        {
                            dragging = false;
                            if (Vector2.DistanceSquared(dot, touch.Position) < 1000)
                            {
                                if (!dragging)
                                {
                                    if (startDot.X > 0 && startDot.Y > 0)
                                    {
                                        endDot = dot;
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }
            // Checked after every update, so the page leaves as soon as level passes 10.
            isGameOver();
        }

        /// <summary>
        /// Draws the board each frame and also finishes the line protocol: a red preview follows
        /// the finger from the start dot, and once OnUpdate has set an end dot the line is stored
        /// here.
        /// </summary>
        private void OnDraw(object sender, GameTimerEventArgs e)
        {
            SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(Color.White);
            this.spriteBatch.Begin();
            this.spriteBatch.Draw(this.background, Vector2.Zero, Color.White);
            this.spriteBatch.Draw(this.clearButton, this.clearButtonPos, Color.White);
            this.spriteBatch.Draw(this.addPointButton, this.addPointButtonPos, Color.White);
            this.spriteBatch.Draw(this.currentLinesCheck, this.currentLinesCheckPos, Color.White);
            // The next-level arrow is shown only while the dots are all joined; OnUpdate checks
            // IsAllDotsConnected again when it is tapped.
            if (IsAllDotsConnected())
            {
                this.spriteBatch.Draw(this.nextLevelButton, this.nextLevelButtonPos, Color.White);
            }

            foreach (var posVector2 in pointPoisitionCollection)
            {
                // Main dots are stored by centre, so half the texture size is taken off to get the
                // top-left corner for drawing.
                spriteBatch.Draw(this.dot, (posVector2 - new Vector2(dot.Width / 2, dot.Height/2)), Color.White);                
            }

            
            // Lines are drawn in pairs from the end of the list: with four entries it draws
            // entries 3 to 2, then 1 to 0.
            for (int i = permanentLinesCordsCollection.Count(); i > 1; i -= 2)
            {
                this.DrawPermanentLine(permanentLinesCordsCollection.ElementAt(i-1), permanentLinesCordsCollection.ElementAt(i-2));

            }
            // Support dots are also stored by centre and drawn from their top-left corner, last
            // added first.
            for (int i = supportDotCordsCollectionChangable.Count(); i > 0; i--)
            {
                spriteBatch.Draw(this.helpDot, ((supportDotCordsCollectionChangable.ElementAt(i - 1)) - new Vector2(helpDot.Width / 2, helpDot.Height / 2)), Color.White);
            }

            foreach (var touch in touches)
            {
                // The preview appears only once the finger is more than about 31.6 px from the
                // start dot, and drawing it is what sets currentLineBeeingDrawn.
                if (startDot.X > 0 && Vector2.DistanceSquared(startDot, touch.Position) > 1000)
                {
                    DrawCurrentLine(startDot, touch.Position);
                    
                }

                // Storing a line runs inside the touch loop, so it happens only while the last
                // touch state has an entry, such as the Released one. A start equal to the end is
                // refused, so a dot cannot be joined to itself.
                if (startDot != endDot && startDot.X > 0 && endDot.X > 0 && currentLineBeeingDrawn)
                    {                        
                        // Start then end are added together, keeping the list in pairs; for
                        // example a line from (210, 277) to (210, 543) adds 266 to the sum.
                        permanentLinesCordsCollection.Add(startDot);
                        permanentLinesCordsCollection.Add(endDot);
                        this.lengthOfLinesSum += Vector2.Distance(startDot, endDot);
                        startDot.X = 0;
                        startDot.Y = 0;
                        endDot.X = 0;
                        endDot.Y = 0;
                        currentLineBeeingDrawn = false;
                    }
            }
            this.spriteBatch.End();
        }

        /// <summary>
        /// Draws the red preview as five line segments, each shifted along the diagonal by -2 to +2
        /// px, to make a thicker line. It also sets currentLineBeeingDrawn, which picking an end
        /// main dot and storing a line both depend on.
        /// </summary>
        public void DrawCurrentLine(Vector2 startPos, Vector2 touchPos)
        {
            Vector2 startPosPos2 = new Vector2(startPos.X + 2, startPos.Y + 2);
            Vector2 endPosPos2 = new Vector2(touchPos.X + 2, touchPos.Y + 2);
            Vector2 startPosNeg2 = new Vector2(startPos.X - 2, startPos.Y - 2);
            Vector2 endPosNeg2 = new Vector2(touchPos.X - 2, touchPos.Y - 2);

            Vector2 startPosPos1 = new Vector2(startPos.X + 1, startPos.Y + 1);
            Vector2 endPosPos1 = new Vector2(touchPos.X + 1, touchPos.Y + 1);
            Vector2 startPosNeg1 = new Vector2(startPos.X - 1, startPos.Y - 1);
            Vector2 endPosNeg1 = new Vector2(touchPos.X - 1, touchPos.Y - 1);

            primitiveBatch.Begin(PrimitiveType.LineList);
            currentLineBeeingDrawn = true;
            // In a line list each pair of added vertices forms one separate segment.
            primitiveBatch.AddVertex(startPos, Color.Red);
            primitiveBatch.AddVertex(touchPos, Color.Red);

            primitiveBatch.AddVertex(startPosPos2, Color.Red);
            primitiveBatch.AddVertex(endPosPos2, Color.Red);

            primitiveBatch.AddVertex(startPosNeg2, Color.Red);
            primitiveBatch.AddVertex(endPosNeg2, Color.Red);

            primitiveBatch.AddVertex(startPosPos1, Color.Red);
            primitiveBatch.AddVertex(endPosPos1, Color.Red);

            primitiveBatch.AddVertex(startPosNeg1, Color.Red);
            primitiveBatch.AddVertex(endPosNeg1, Color.Red);

            primitiveBatch.End();
        }

        /// <summary>
        /// Draws a stored line in steel blue as three segments shifted by 0, +1 and +2 px along the
        /// diagonal.
        /// </summary>
        public void DrawPermanentLine(Vector2 startPos, Vector2 endPos)
        {
            Vector2 startPosPos1 = new Vector2(startPos.X + 1, startPos.Y + 1);
            Vector2 endPosPos1 = new Vector2(endPos.X + 1, endPos.Y + 1);
            Vector2 startPosPos2 = new Vector2(startPos.X + 2, startPos.Y + 2);
            Vector2 endPosPos2 = new Vector2(endPos.X + 2, endPos.Y + 2);



            primitiveBatch.Begin(PrimitiveType.LineList);

            primitiveBatch.AddVertex(startPos, Color.SteelBlue);
            primitiveBatch.AddVertex(endPos, Color.SteelBlue);

            primitiveBatch.AddVertex(startPosPos1, Color.SteelBlue);
            primitiveBatch.AddVertex(endPosPos1, Color.SteelBlue);

            primitiveBatch.AddVertex(startPosPos2, Color.SteelBlue);
            primitiveBatch.AddVertex(endPosPos2, Color.SteelBlue);


            primitiveBatch.End();
        }

        /// <summary>
        /// Returns the top-left position of one main dot for one level, or zero when the pair is
        /// not listed. Levels 1 to 10 define 2, 3, 4, 6, 5, 7, 7, 5, 5 and 5 dots in turn, all
        /// within the ten that AssignDots asks for; any other level returns zero for every dot.
        /// </summary>
        private Vector2 GetPointCordByLevel(int level, int dot)
        {
            Vector2 getPointCoordReturnValue = Vector2.Zero;
            switch (level)
            {
                case 1:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(200, 267);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(200, 533);
                            break;
                    }
                    break;
                case 2: 
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(122, 200);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(122, 400);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(319, 300);
                            break;
                    }
                    break;
                case 3:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(122, 200);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(122, 400);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(319, 200);
                            break;
                        case 4:
                            getPointCoordReturnValue = new Vector2(319, 400);
                            break;
                    }
                    break;
                case 4:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(100, 120);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(100, 300);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(100, 533);
                            break;
                        case 4:
                            getPointCoordReturnValue = new Vector2(319, 120);
                            break;
                        case 5:
                            getPointCoordReturnValue = new Vector2(319, 300);
                            break;
                        case 6:
                            getPointCoordReturnValue = new Vector2(319, 533);
                            break;
                    }
                    break;
                case 5:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(122, 267);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(140, 550);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(180, 310);
                            break;
                        case 4:
                            getPointCoordReturnValue = new Vector2(319, 533);
                            break;
                        case 5:
                            getPointCoordReturnValue = new Vector2(100, 630);
                            break;
                    }
                    break;
                case 6:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(240, 150);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(400, 300);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(300, 470);
                            break;
                        case 4:
                            getPointCoordReturnValue = new Vector2(380, 700);
                            break;
                        case 5:
                            getPointCoordReturnValue = new Vector2(120, 660);
                            break;
                        case 6:
                            getPointCoordReturnValue = new Vector2(110, 450);
                            break;
                        case 7:
                            getPointCoordReturnValue = new Vector2(80, 280);
                            break;
                    }
                    break;
                case 7:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(240, 150);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(400, 300);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(300, 470);
                            break;
                        case 4:
                            getPointCoordReturnValue = new Vector2(360, 600);
                            break;
                        case 5:
                            getPointCoordReturnValue = new Vector2(120, 550);
                            break;
                        case 6:
                            getPointCoordReturnValue = new Vector2(90, 400);
                            break;
                        case 7:
                            getPointCoordReturnValue = new Vector2(80, 280);
                            break;
                    }
                    break;
                case 8:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(122, 200);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(122, 500);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(319, 300);
                            break;
                        case 4:
                            getPointCoordReturnValue = new Vector2(319, 600);
                            break;
                        case 5:
                            getPointCoordReturnValue = new Vector2(200, 267);
                            break;
                    }
                    break;
                case 9:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(80, 280);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(110, 450);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(319, 300);
                            break;
                        case 4:
                            getPointCoordReturnValue = new Vector2(380, 680);
                            break;
                        case 5:
                            getPointCoordReturnValue = new Vector2(400, 300);
                            break;
                    }
                    break;
                case 10:
                    switch (dot)
                    {
                        case 1:
                            getPointCoordReturnValue = new Vector2(122, 230);
                            break;
                        case 2:
                            getPointCoordReturnValue = new Vector2(122, 440);
                            break;
                        case 3:
                            getPointCoordReturnValue = new Vector2(319, 500);
                            break;
                        case 4:
                            getPointCoordReturnValue = new Vector2(219, 680);
                            break;
                        case 5:
                            getPointCoordReturnValue = new Vector2(400, 230);
                            break;
                    }
                    break;


            }

            return getPointCoordReturnValue;
        }

        /// <summary>
        /// Resets the level's lines, support dots, length sum and start and end dots; the level
        /// number, the static scores and currentLineBeeingDrawn are left as they are.
        /// </summary>
        private void ClearLinesAndSupportdots()
        {
            this.lengthOfLinesSum = 0;
            permanentLinesCordsCollection.Clear();
            supportDotCordsCollection.Clear();
            supportDotCordsCollectionChangable.Clear();
            startDot.X = 0;
            startDot.Y = 0;
            endDot.X = 0;
            endDot.Y = 0;
        }

        /// <summary>
        /// The game has ten levels; going past the last one sends the player to the game-over page.
        /// </summary>
        private void isGameOver()
        {
            int maxLevel = 10;
            if (level > maxLevel)
            {
                this.NavigationService.Navigate(new Uri("/GameOverPage.xaml", UriKind.Relative));
            }
        }

        /// <summary>
        /// Decides whether every main dot takes part in the stored lines. With more than two main
        /// dots, each dot must appear at least twice in the line list, or appear once with the
        /// entry right after or right before it appearing at least twice. With exactly two main
        /// dots, each only needs to appear once. With fewer it returns false.
        /// </summary>
        private bool IsAllDotsConnected()
        {
            bool success = false;
            bool returnValue = false;
            
            List<Vector2> lineDotCordList = permanentLinesCordsCollection.ToList();

            if (this.pointPoisitionCollection.Count() > 2)
            {
                foreach (var mainDot in pointPoisitionCollection)
                {
                    success = false;
                    // Appearing at least twice means at least two stored endpoints sit on this
                    // dot.
                    if (lineDotCordList.Where(x => x == mainDot).Count() > 1)
                    {
                        success = true;                     
                    }
                    if (lineDotCordList.Where(x => x == mainDot).Count() == 1)
                    {
                        // When the dot is at the very end of the list, or at its start, the
                        // neighbour index falls outside the list and ElementAt throws; the empty
                        // catch then simply treats that neighbour as not passing. For example,
                        // with lines stored as [A, S, B, S], main dot A appears once, and the
                        // entry after it, support dot S, appears twice, so A passes.
                        try
                        {
                            if (lineDotCordList.Where(y => y == lineDotCordList.ElementAt(lineDotCordList.IndexOf(mainDot)+1)).Count() > 1)
                            {
                                success = true;
                            }

                        }
                        catch
                        { 
                        }
                        try
                        {
                            if (lineDotCordList.Where(y => y == lineDotCordList.ElementAt(lineDotCordList.IndexOf(mainDot) - 1)).Count() > 1)
                            {
                                success = true;
                            }                            
                        }
                        catch
                        {
                        }
                    }

                    if (!success)
                    {
                        // One main dot that fails is enough to answer false at once.
                        return returnValue;
                    }
                }
                returnValue = true;
            }

            // With two main dots, any stored line that touches both, or one line per dot, passes
            // this test.
            if (this.pointPoisitionCollection.Count() == 2)
            {
                foreach (var mainDot in pointPoisitionCollection)
                {
                    if (!(permanentLinesCordsCollection.Contains(mainDot)))
                    {
                        return returnValue;
                    }
                }
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Drops the fractional part by going through decimal, for example 123.78 becomes 123, and
        /// parses the text back to float.
        /// </summary>
        private float Truncate(float value)
        {            
            return float.Parse(decimal.Truncate(Convert.ToDecimal(value)).ToString());
        }
    }
}
