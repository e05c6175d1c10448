/*
 * Runs one game board window in which the player places and then moves fifteen jerry pieces, and
 * the program answers with one of three tom pieces. Board state lives in _currentPositions, which
 * maps node numbers 1 to 23 to the name of the piece standing there, or null when the node is
 * empty. Every move updates that map and animates the piece's Margin with a storyboard that finds
 * the piece by its registered name. Clicking a green node makes the Jerry move, grays the board
 * and starts a two second timer. When the timer fires, OnJerryComplted runs on the UI thread and
 * does four things in order: it looks for a trapped tom, then tries a capture, then an approach
 * move, then a random move, and finally re-highlights nodes for the player.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using TomAndJerryGame.Class;
using TomAndJerryGame.UserControls;
using Timer = System.Timers.Timer;

namespace TomAndJerryGame
{
    /// <summary>
    /// Interaction logic for JerryGamePlan.xaml
    /// </summary>
    public partial class JerryGamePlan
    {
        #region Local Variables
        
        /// <summary>
        /// Tells if Jerry's turn or not
        /// </summary>
        private bool _jerrysTurn = true;

        /// <summary>
        /// The number of jerry dead
        /// </summary>
        private int _numberOfJerryDead;

        /// <summary>
        /// All Jerry In or not
        /// </summary>
        private bool _allJerryIn;

        /// <summary>
        /// Tells how many jerries are on the board
        /// </summary>
        private int _numberOfJerryIn;

        /// <summary>
        /// Current Positions of all Buttons
        /// </summary>
        private readonly Dictionary<int, string> _currentPositions = new Dictionary<int, string>();

        /// <summary>
        /// Tells the current jerry to move
        /// </summary>
        private string _currentJerry = string.Empty;

        /// <summary>
        /// The Tom's origninal position to start the game
        /// </summary>
        private readonly List<int> _tomPosition = new List<int>{1,4,5};

        /// <summary>
        /// Time to wait before Tom moves
        /// </summary>
        private Timer _timer = new Timer(2000);
        #endregion

        #region Constructors
        /// <summary>
        /// Just a constructor
        /// </summary>
        public JerryGamePlan()
        {
            InitializeComponent();
            // Every node key from 1 to 23 must exist, and null means the node is empty. All
            // lookups use the indexer, so a node number outside this range throws
            // KeyNotFoundException instead of reading as empty.
            _currentPositions = new Dictionary<int, string>
                          {{1, null}, {2, null}, {3, null}, {4, null}, {5, null}, {6, null}, 
                          {7, null}, {8, null}, {9, null}, {10, null}, {11, null}, {12, null}, 
                          {13, null}, {14, null}, {15, null}, {16, null}, {17, null}, {18, null}, 
                          {19, null}, {20, null}, {21, null}, {22, null}, {23, null}};
            // System.Timers.Timer raises Elapsed on a thread pool thread, not on the UI thread.
            // That is why the handler and the properties it sets go through the Dispatcher.
            _timer.Elapsed += OnJerryComplted;
            _timer.Interval = 2000;
            // The timer stays off until NodeClick finishes a Jerry move. The handler stops it
            // again on entry, so Tom replies once per move even though the timer repeats by
            // default.
            _timer.Enabled = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Tells if jerry complted turn or not
        /// </summary>
        public bool JerrysTurn
        {
            get { return _jerrysTurn; }
            set
            {
                _jerrysTurn = value;
                // BeginInvoke is needed because this setter is also called from the timer thread,
                // in the finally block of OnJerryComplted. The flag changes at once, but the image
                // swap is queued and happens later on the UI thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The indicator shows jerry.jpg while the player may act and tom.jpg while
                    // Tom's reply is pending.
                    currentPalyerImage.Source = _jerrysTurn ? new BitmapImage(new Uri("pack://application:,,,/Images/jerry.jpg")) : new BitmapImage(new Uri("pack://application:,,,/Images/tom.jpg"));
                }));
            }
        }

        /// <summary>
        /// Gets or sets the number of jerry dead
        /// </summary>
        public int NumberOfJerryDead
        {
            get { return _numberOfJerryDead; }
            set
            {
                _numberOfJerryDead = value;
                // The update is queued to the UI thread for the same reason as JerrysTurn. The
                // backing count changes immediately, so the check against 7 in OnJerryComplted
                // already sees the new value.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    txtJerriesKilled.Text = _numberOfJerryDead.ToString(CultureInfo.InvariantCulture);
                }));
                
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// When window Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            //Creates the Tom At the designated Start
            CreateToms();

            //Find Jerries
            for (int buttonCounter = 1; buttonCounter < 16; buttonCounter++)
            {
                // Only the names jerry1 to jerry15 are looked up, and a name with no matching
                // button is skipped.
                var buttonName = "jerry" + buttonCounter;
                var button = FindControls.FindChild<Button>(this, buttonName);
                if (button != null)
                {
                    // Registering the name in the window's namescope lets Storyboard.SetTargetName
                    // and Begin(this) in NodeClick and CheckIfTomCanKillJerry find this button by
                    // name.
                    this.RegisterName(button.Name, button);
                    // Jerries sit at Z index 3 and toms at 4, so a tom is drawn over a jerry
                    // wherever the two overlap.
                    Panel.SetZIndex(button, 3);
                    button.Click += JerryButtonClick;
                }
            }
            
            //Highlights every empty node
            if (_allJerryIn) return;
            // The loop runs to 24 while nodes end at 23; the null check skips the missing
            // button24 before the map is read.
            for (int buttonCounter = 1; buttonCounter < 25; buttonCounter++)
            {
                var nameOfNode = "button" + buttonCounter;
                var button = FindControls.FindChild<Button>(this, nameOfNode);
                if (button != null && _currentPositions[buttonCounter] == null)
                {
                    button.Background = new SolidColorBrush(Colors.LightGreen);
                }
            }
        }

        /// <summary>
        /// Creates the toms at designated area
        /// </summary>
        private void CreateToms()
        {
            // Toms are named tom1, tom2 and tom3 in list order, so tom1 starts on node 1, tom2 on
            // node 4 and tom3 on node 5. The other methods loop over exactly these three names.
            int index = 1;
            foreach (var position in _tomPosition)
            {
                var btn = new Button
                {
                    Content = new TomUc(),
                    Height = 40,
                    Width = 40,
                    Name = "tom" + index
                };
                // This reads the Margin of a node button found by name, so the node buttons must
                // already be in the visual tree when this runs.
                Thickness margin = GetButtonMargin(position);
                // Every piece is placed 5 units left of and above its node's margin, and every
                // move reuses the same offset, so pieces line up whichever method moved them. For
                // a node at Left 100, Top 60, the tom sits at Left 95, Top 55.
                btn.Margin = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                Panel.SetZIndex(btn, 4);
                mainCanvas.Children.Add(btn);
                // Registered for the same reason as the jerry buttons: the storyboards that move
                // toms target them by name.
                this.RegisterName(btn.Name, btn);
                // Marks the start node as occupied, so Jerry cannot be placed there and the
                // highlight loops skip it.
                _currentPositions[position] = btn.Name;
                index++;
            }
        }

        /// <summary>
        /// On Node Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NodeClick(object sender, RoutedEventArgs e)
        {
            var node = sender as Button;
            if (node == null) return;
            // A SolidColorBrush prints as its colour's hex string, so this compares the node's
            // fill with light green. Only green nodes are legal targets, and any other fill
            // ignores the click.
            if (node.Background.ToString() != Colors.LightGreen.ToString()) return;
            // While fewer than fifteen jerries are in, a click places the next jerry. After that,
            // a click moves the jerry chosen in JerryButtonClick.
            if (!_allJerryIn)
            {
                //Tell Jerry
                JerrysTurn = false;

                #region Animation For Jerry
                var marginAnimation = new ThicknessAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.5),
                    FillBehavior = FillBehavior.HoldEnd
                };
                // Jerries are placed in name order: with 3 already in, this click sends jerry4.
                // The storyboard can only resolve that name because WindowLoaded registered it.
                var toChange = "jerry" + (_numberOfJerryIn + 1);
                var button = FindControls.FindChild<Button>(this, toChange);
                marginAnimation.From = button.Margin;
                var margin = node.Margin;
                marginAnimation.To = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                Storyboard.SetTargetName(marginAnimation, toChange);
                Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(FrameworkElement.MarginProperty));
                var storyBoard = new Storyboard();
                storyBoard.Children.Add(marginAnimation);
                storyBoard.Begin(this);
                // node.Tag must hold the node's number. The map is keyed by Tag here, but the
                // highlight loops find nodes by the name "button" plus number, so the two must
                // agree.
                _currentPositions[Convert.ToInt32(node.Tag)] = toChange;
                _numberOfJerryIn++;
                // After the fifteenth placement the game switches to the move phase. From then on
                // this method takes the else branch, and jerry clicks stop being ignored.
                if (_numberOfJerryIn == 15)
                {
                    _allJerryIn = true;
                }
                #endregion

                #region Timer For Tom
                // Starts the two second wait. OnJerryComplted stops the timer before Tom acts.
                _timer.Enabled = true;
                _timer.Start();
                #endregion

                // Graying every node makes the green check at the top fail, so no further node
                // click is accepted until something re-highlights. Every button from button1 to
                // button23 must exist, because the result is used without a null check.
                for (int buttonCounter = 1; buttonCounter < 24; buttonCounter++)
                {
                    var nameOfNode = "button" + buttonCounter;
                    var nodeButton = FindControls.FindChild<Button>(this, nameOfNode);
                    nodeButton.Background = new SolidColorBrush(Colors.DarkGray);
                }  
            }
            else
            {
                //Tell Jerry
                JerrysTurn = false;

                #region Animation When Jerry Moves from one place to another

                //Change Jerry Position To Another
                var marginAnimation = new ThicknessAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.5),
                    FillBehavior = FillBehavior.HoldEnd
                };
                // _currentJerry is set by JerryButtonClick, and the only green nodes at this point
                // are that jerry's empty neighbours.
                var button = FindControls.FindChild<Button>(this, _currentJerry);
                marginAnimation.From = button.Margin;
                var margin = node.Margin;
                marginAnimation.To = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                Storyboard.SetTargetName(marginAnimation, _currentJerry);
                Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(FrameworkElement.MarginProperty));
                var storyBoard = new Storyboard();
                storyBoard.Children.Add(marginAnimation);
                storyBoard.Begin(this);
                // The old node is cleared before the new one is written. GetCurrentPosition
                // returns the first entry it finds, so if both entries held the name it could
                // return either node.
                _currentPositions[GetCurrentPosition(button.Name)] = null;
                _currentPositions[Convert.ToInt32(node.Tag)] = _currentJerry;
                #endregion
                
                #region Timer For Tom
                _timer.Enabled = true;
                _timer.Start();
                #endregion

                #region Sets highlighting on Jerry
                //Grayout Everything and highlight Nothing
                for (int buttonCounter = 1; buttonCounter < 24; buttonCounter++)
                {
                    var nameOfNode = "button" + buttonCounter;
                    var nodeButton = FindControls.FindChild<Button>(this, nameOfNode);
                    nodeButton.Background = new SolidColorBrush(Colors.DarkGray);
                } 
                #endregion
            }            
        }

        /// <summary>
        /// When N seconds passes and Jerry completes his game
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnJerryComplted(object sender, ElapsedEventArgs e)
        {
            // Stopping first keeps the timer from firing again while Tom's move is worked out.
            // NodeClick restarts it after the next Jerry move.
            _timer.Stop();
            try
            {
                // All board work is queued to the UI thread because it touches controls and starts
                // animations, and this handler runs on a timer thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //Check if any Tom is surounded
                    if (IsAnyTomSouurounded())
                    {
                        // A trapped tom is checked before Tom acts, so Jerry wins even if another
                        // tom could still move. Disabling the window blocks further input.
                        MessageBox.Show("Jerry wins the match!", "You Win!", 
                                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        this.IsEnabled = false;
                    }
                    //Check if Tom can Kill Jerry
                    else if (CheckIfTomCanKillJerry())
                    {
                        // CheckIfTomCanKillJerry has already made one capture and raised
                        // NumberOfJerryDead, so Tom wins on the capture that brings the count to 7
                        // or more. A capture ends Tom's turn either way, and no approach or random
                        // move follows it.
                        if (NumberOfJerryDead >= 7)
                        {
                            MessageBox.Show("Tom wins the match!", "You Loose!", 
                                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this.IsEnabled = false;
                        }
                    }
                    //Try to go near Jerry stack more than 1, then near Jerry,
                    //else try to move tom wherewer possible if he has valid moves
                    else if (!CheckIfTomCanGoNear2Jerries() && !CheckIfTomCanGoNearJerry())
                    {
                        // The && short-circuits in two steps. The single-jerry approach is tried
                        // only when no tom could reach a node threatening two jerries. The random
                        // move runs only when neither approach moved a tom, because each approach
                        // method moves at most one tom and returns true when it does.
                        RandomlyMoveTom(new List<int>());
                    }
                    
                    #region Highlights all the empty Nodes for Jerry
                    // Once all jerries are placed, nodes stay gray until the player clicks a
                    // jerry. The player then sees only that jerry's empty neighbours.
                    if (_allJerryIn) return;
                    // During placement every empty node turns green again, the same as in
                    // WindowLoaded.
                    for (int buttonCounter = 1; buttonCounter < 25; buttonCounter++)
                    {
                        var nameOfNode = "button" + buttonCounter;
                        var button = FindControls.FindChild<Button>(this, nameOfNode);
                        if (button != null && _currentPositions[buttonCounter] == null)
                        {
                            button.Background = new SolidColorBrush(Colors.LightGreen);
                        }
                    }  
                    #endregion
                }));                
            }
            finally
            {
                // This runs on the timer thread right after the work is queued. The flag therefore
                // becomes true before the queued Tom move runs on the UI thread.
                JerrysTurn = true;
            }
        }

        /// <summary>
        /// Moves Tom around
        /// </summary>
        /// <param name="alreadyTriedIndex"></param>
        private void RandomlyMoveTom(List<int> alreadyTriedIndex)
        {
            var rand = new Random();
            // Next excludes its upper bound, so randomIndex is 1, 2 or 3, one value per tom name.
            var randomIndex = rand.Next(1, 4);            
            // alreadyTriedIndex collects toms found to have no empty neighbour. Once all three are
            // in it, no tom can step and the game ends in a draw.
            if (alreadyTriedIndex.Count == 3)
            {
                MessageBox.Show("Stalemate!, there are no valid moves left for tom", "Draw",
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.IsEnabled = false;
                return;
            }

            // Draws again until an untried tom comes up. With at most two tried, at least one tom
            // remains, so the loop ends.
            while (alreadyTriedIndex.Contains(randomIndex))
            {
                randomIndex = rand.Next(1, 4);
            }
            alreadyTriedIndex.Add(randomIndex);

            //Finds where that random tom is at and move him to free space
            var tomName = "tom" + randomIndex;
            int currentPosition = GetCurrentPosition(tomName);

            //Get ones which are free spaces
            var listOfPaths = Map.Items[currentPosition];
            // Only single steps into an empty neighbour count here; path.Second is not used. If
            // the list is empty, this tom is already recorded as tried and the method calls itself
            // to pick another, at most three levels deep before the stalemate branch.
            var list = listOfPaths.Where(path => _currentPositions[path.First] == null).Select(path => path.First).ToList();
            //If there are more
            if (list.Count > 0)
            {
                #region Moves Tom To a WhereEver Possible
                // For example, with empty neighbours [7, 9], Next(0, 2) returns 0 or 1, and the
                // tom moves to 7 or to 9.
                var index = rand.Next(0, list.Count);
                var moveIndex = list[index];
                
                var marginAnimation = new ThicknessAnimation
                {
                    Duration = TimeSpan.FromSeconds(0.5),
                    FillBehavior = FillBehavior.HoldEnd
                };
                var tomButton = FindControls.FindChild<Button>(this, tomName);
                marginAnimation.From = tomButton.Margin;
                var button = FindControls.FindChild<Button>(this, "button" + moveIndex);
                var margin = button.Margin;
                marginAnimation.To = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                Storyboard.SetTargetName(marginAnimation, tomName);
                Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(FrameworkElement.MarginProperty));
                var storyBoard = new Storyboard {Children = {marginAnimation}};
                storyBoard.Begin(this);
                
                // The tom's old entry is found again by name and cleared before the target is set,
                // so exactly one entry holds the tom.
                _currentPositions[GetCurrentPosition(tomName)] = null;
                _currentPositions[moveIndex] = tomName;
                #endregion
            }
            else RandomlyMoveTom(alreadyTriedIndex);
        }

        /// <summary>
        /// Check if tom can go near jerry
        /// </summary>
        /// <returns></returns>
        private bool CheckIfTomCanGoNearJerry()
        {
            // Toms are tried from tom1 to tom3, and paths in Map order. The first empty neighbour
            // that qualifies is taken, so the choice is the same every time for the same board.
            for (int tomCounter = 1; tomCounter < 4; tomCounter++)
            {
                var tomName = "tom" + tomCounter;
                int currentPosition = GetCurrentPosition(tomName);
                var listOfPaths = Map.Items[currentPosition];
                foreach (var path in listOfPaths)
                {
                    //First to check if the first move is empty, and from there only see if 
                    //we have a stack of jerry
                    if (_currentPositions[path.First] == null)
                    {
                         // From the candidate node, every Map path whose first node holds a jerry
                         // and whose second node is empty is a jump Tom could make from there next
                         // turn. jerryCount counts those paths.
                         var subListOfPaths = Map.Items[path.First];
                        var jerryCount = 0;
                        foreach (var subPath in subListOfPaths)
                        {
                            // Toms and jerries are both stored by name, so Contains("jerry") tells
                            // them apart. A jump also needs path.Second to exist.
                            if (_currentPositions[subPath.First] != null &&
                                _currentPositions[subPath.First].Contains("jerry") && subPath.Second.HasValue)
                            {
                                if (_currentPositions[subPath.Second.Value] == null)
                                {
                                    jerryCount++;
                                }
                            }
                        }
                        //1 more jerry after first free spot
                        if (jerryCount >= 1)
                        {
                            // Example: a tom is next to empty node A, and one Map path from A has
                            // a jerry on its first node and an empty second node. That gives
                            // jerryCount 1, so the tom steps to A.
                            var marginAnimation = new ThicknessAnimation
                            {
                                Duration = TimeSpan.FromSeconds(0.5),
                                FillBehavior = FillBehavior.HoldEnd
                            };
                            var tomButton = FindControls.FindChild<Button>(this, tomName);
                            marginAnimation.From = tomButton.Margin;
                            var button = FindControls.FindChild<Button>(this, "button" + path.First);
                            var margin = button.Margin;
                            marginAnimation.To = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                            Storyboard.SetTargetName(marginAnimation, tomName);
                            Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(FrameworkElement.MarginProperty));
                            var storyBoard = new Storyboard { Children = { marginAnimation } };
                            storyBoard.Begin(this);
                            // currentPosition was read before any change, so it still names the
                            // node the tom is leaving.
                            _currentPositions[currentPosition] = null;
                            _currentPositions[path.First] = tomName; 
                            return true;
                        }
                    }
                }
            }
            // Returned only when no tom has a qualifying empty neighbour. OnJerryComplted then
            // falls through to the random move.
            return false;
        }

        /// <summary>
        /// Check if tom can go near 2 jerries
        /// </summary>
        /// <returns></returns>
        private bool CheckIfTomCanGoNear2Jerries()
        {
            // Same search as CheckIfTomCanGoNearJerry, but a node qualifies only if it threatens
            // at least two jerries. OnJerryComplted tries this method first, so a double threat is
            // preferred over a single one.
            for (int tomCounter = 1; tomCounter < 4; tomCounter++)
            {
                var tomName = "tom" + tomCounter;
                int currentPosition = GetCurrentPosition(tomName);
                var listOfPaths = Map.Items[currentPosition];
                foreach (var path in listOfPaths)
                {
                    //First to check if the first move is empty, and from there only see if 
                    //we have a stack of jerry
                    if (_currentPositions[path.First] == null)
                    {
                        var subListOfPaths = Map.Items[path.First];
                        var jerryCount = 0;
                        foreach (var subPath in subListOfPaths)
                        {
                            if (_currentPositions[subPath.First] != null &&
                                _currentPositions[subPath.First].Contains("jerry") && subPath.Second.HasValue)
                            {
                                if (_currentPositions[subPath.Second.Value] == null)
                                {
                                    jerryCount++;
                                }
                            }
                        }
                        //2 more jerries after first free spot
                        if (jerryCount >= 2)
                        {
                            // For example, jerryCount is 2 when two different paths from the node
                            // each have a jerry followed by an empty node. With only one such
                            // path, this returns false and the single-jerry search runs next.
                            var marginAnimation = new ThicknessAnimation
                            {
                                Duration = TimeSpan.FromSeconds(0.5),
                                FillBehavior = FillBehavior.HoldEnd
                            };
                            var tomButton = FindControls.FindChild<Button>(this, tomName);
                            marginAnimation.From = tomButton.Margin;
                            var button = FindControls.FindChild<Button>(this, "button" + path.First);
                            var margin = button.Margin;
                            marginAnimation.To = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                            Storyboard.SetTargetName(marginAnimation, tomName);
                            Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(FrameworkElement.MarginProperty));
                            var storyBoard = new Storyboard { Children = { marginAnimation } };
                            storyBoard.Begin(this);
                            _currentPositions[currentPosition] = null;
                            _currentPositions[path.First] = tomName;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks for all 3 Toms to check for Killing jerry of possible
        /// </summary>
        /// <returns>true if jerry is killed</returns>
        private bool CheckIfTomCanKillJerry()
        {
            // A capture is a jump: the path's first node holds a jerry and its second node is
            // empty. The tom lands on the second node and the jerry leaves the board. Only the
            // first capture found, in tom order then path order, is made per turn.
            for (int tomCounter = 1; tomCounter < 4; tomCounter++)
            {
                var tomName = "tom" + tomCounter;
                int currentPosition = GetCurrentPosition(tomName);
                var listOfPaths = Map.Items[currentPosition];
                foreach (var path in listOfPaths)
                {                        
                    if (_currentPositions[path.First] != null && _currentPositions[path.First].Contains("jerry"))
                    {
                        if (path.Second != null)
                        {
                            if (_currentPositions[path.Second.Value] == null)
                            {
                                //Moves Tom to the new Positions
                                var marginAnimation = new ThicknessAnimation
                                {
                                    Duration = TimeSpan.FromSeconds(0.5),
                                    FillBehavior = FillBehavior.HoldEnd
                                };
                                var button = FindControls.FindChild<Button>(this, tomName);
                                marginAnimation.From = button.Margin;
                                var changeToButton = FindControls.FindChild<Button>(this, "button" + path.Second.Value);
                                var margin = changeToButton.Margin;
                                marginAnimation.To = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                                Storyboard.SetTargetName(marginAnimation, tomName);
                                Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(FrameworkElement.MarginProperty));

                                var storyBoard = new Storyboard { Children = { marginAnimation } };
                                storyBoard.Begin(this);
                                
                                //Make The Jerry disspear
                                marginAnimation = new ThicknessAnimation
                                {
                                    Duration = TimeSpan.FromSeconds(1),
                                    FillBehavior = FillBehavior.HoldEnd
                                };

                                // The jerry's name is read from the map here, before its entry is
                                // cleared below.
                                var jerryName = _currentPositions[path.First];
                                var jerryButton = FindControls.FindChild<Button>(this, jerryName);
                                marginAnimation.From = jerryButton.Margin;
                                var currentMargin = jerryButton.Margin;
                                // The jerry slides down by the full canvas height over one second.
                                // Its button stays in the window but no longer has an entry in the
                                // map.
                                marginAnimation.To = new Thickness(currentMargin.Left, currentMargin.Top + mainCanvas.ActualHeight, 0, 0);
                                Storyboard.SetTargetName(marginAnimation, jerryName);
                                Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(FrameworkElement.MarginProperty));

                                storyBoard = new Storyboard { Children = { marginAnimation } };
                                storyBoard.Begin(this);
                                
                                // Set through the property so the on-screen counter also updates.
                                NumberOfJerryDead += 1;

                                // Three map updates follow: the jumped node and the tom's old node
                                // become empty, and the landing node gets the tom. Clearing the
                                // old node by name before the landing is written keeps
                                // GetCurrentPosition unambiguous.
                                _currentPositions[path.First] = null;
                                _currentPositions[GetCurrentPosition(tomName)] = null;
                                _currentPositions[path.Second.Value] = tomName;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the Current Position of a button
        /// </summary>
        /// <param name="buttonName"></param>
        /// <returns></returns>
        private int GetCurrentPosition(string buttonName)
        {
            // Scans the 23 entries in turn and returns -1 when no node holds the name, as with a
            // captured jerry whose entry has been cleared.
            int currentPosition = -1;
            foreach (var item in _currentPositions)
            {
                if (item.Value == buttonName)
                {
                    currentPosition = item.Key;
                    break;
                }
            }
            return currentPosition;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Checks if any tom is surrounded by jerry
        /// </summary>
        /// <returns></returns>
        private bool IsAnyTomSouurounded()
        {
            // A tom still has a move if any neighbour holds no jerry, or if a neighbour's jerry
            // has a landing node beyond it that holds no jerry. A neighbour with a jerry and no
            // landing node counts as blocked. The method returns true for the first tom with no
            // such move, so trapping any one tom is enough.
            for (int tomCounter = 1; tomCounter < 4; tomCounter++)
            {
                var tomName = "tom" + tomCounter;
                int currentPosition = GetCurrentPosition(tomName);
                var listOfPaths = Map.Items[currentPosition];
                var hasValidMove = false;
                foreach (var path in listOfPaths)
                {
                    if (_currentPositions[path.First] == null || !_currentPositions[path.First].Contains("jerry"))
                    {
                        hasValidMove = true;
                        break;
                    }
                    if (path.Second != null)
                    {
                        if (_currentPositions[path.Second.Value] == null || !_currentPositions[path.Second.Value].Contains("jerry"))
                        {
                            hasValidMove = true;
                            break;
                        }
                    }
                }
                if (!hasValidMove)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Finds th probable button for jerry
        /// </summary>
        /// <param name="buttonNumber"></param>
        /// <returns></returns>
        private Thickness GetButtonMargin(int buttonNumber)
        {
            // Node positions on the canvas are the margins of the XAML node buttons, found by the
            // name "button" plus the node number.
            var button = FindControls.FindChild<Button>(this, "button" + buttonNumber);
            return button.Margin;
        }
         #endregion

        #region Events

        /// <summary>
        /// When Menu button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMenuClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure you want to go back to main menu?", "Tom and Jerry", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                var main = new MainWindow();
                main.Show();
                Close();
            }            
        }

        /// <summary>
        /// When Reload Button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReloadClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure you want to reload this game?", "Tom and Jerry", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                // Reload creates a new JerryGamePlan instead of resetting this one, so every field
                // starts from its initial value and the toms are back on nodes 1, 4 and 5.
                JerryGamePlan jerry = new JerryGamePlan();
                jerry.Show();
                Close();
            }
        }

        /// <summary>
        /// When Shutdown Button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShutdownClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure you want to exit this game?", "Tom and Jerry",
                                                      MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                Close();
            }
        }

        /// <summary>
        /// When Jerry Button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JerryButtonClick(object sender, RoutedEventArgs e)
        {
            // Ignored while Tom's reply is pending, and during placement, when jerries are placed
            // by clicking nodes rather than selected.
            if (!JerrysTurn) return;
            if (!_allJerryIn) return;
            //First Original x Everthing
            for (int buttonCounter = 1; buttonCounter < 24; buttonCounter++)
            {
                var nameOfNode = "button" + buttonCounter;
                var button = FindControls.FindChild<Button>(this, nameOfNode);
                // Clears earlier highlights so that only the newly chosen jerry's targets turn
                // green, which switches off any previous selection.
                button.Background = new SolidColorBrush(Colors.DarkGray);
            }

            //Then Highlight what can be set to
            var btn = sender as Button;
            if (btn != null)
            {
                // The move branch of NodeClick reads this name to know which jerry to move.
                _currentJerry = btn.Name;
                //Get Child Buttons and check
                var currentPosition = -1;
                // Same search as GetCurrentPosition, and currentPosition stays -1 if no node holds
                // this name.
                foreach (var item in _currentPositions)
                {
                    if (item.Value == btn.Name)
                    {
                        currentPosition = item.Key;
                        break;
                    }
                }
                // A jerry moves by one step only. The second node of each Map path is never
                // offered, so jerries never jump.
                var listOfPaths = Map.Items[currentPosition];
                // Only the empty neighbours of the jerry's node are highlighted.
                foreach (var nameOfNode in listOfPaths.Where(path => _currentPositions[path.First] == null).Select(path => "button" + path.First))
                {
                    var childButton = FindControls.FindChild<Button>(this, nameOfNode);
                    if (childButton != null)
                    {
                        childButton.Background = new SolidColorBrush(Colors.LightGreen);
                    }
                }
            }
        }
        #endregion
    }
}
