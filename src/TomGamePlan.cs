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
    /// Interaction logic for TomGamePlan.xaml: the player is Tom and the computer is Jerry
    /// </summary>
    public partial class TomGamePlan
    {
        #region Local Variables

        /// <summary>
        /// Tells if Tom's turn or not; Jerry moves first
        /// </summary>
        private bool _tomsTurn;

        /// <summary>
        /// The number of jerry dead
        /// </summary>
        private int _numberOfJerryDead;

        /// <summary>
        /// Tells how many jerries are on the board
        /// </summary>
        private int _numberOfJerryIn;

        /// <summary>
        /// Current Positions of all Buttons, keyed 1 to 23; null means the node is empty
        /// </summary>
        private readonly Dictionary<int, string> _currentPositions = Enumerable.Range(1, 23).ToDictionary(node => node, node => (string)null);

        /// <summary>
        /// Tells the current tom to move
        /// </summary>
        private string _currentTom = string.Empty;

        /// <summary>
        /// The Tom's origninal position to start the game
        /// </summary>
        private readonly List<int> _tomPosition = new List<int> { 1, 4, 5 };

        /// <summary>
        /// Time to wait before Jerry moves
        /// </summary>
        private Timer _timer = new Timer(2000);

        private readonly Random _random = new Random();
        #endregion

        #region Constructors
        /// <summary>
        /// Just a constructor
        /// </summary>
        public TomGamePlan()
        {
            InitializeComponent();
            // Jerry's move runs from this timer, 2000 ms after the player's move, on a timer
            // thread rather than the UI thread.
            _timer.Elapsed += OnTomCompleted;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Tells if it is Tom's turn or not
        /// </summary>
        public bool TomsTurn
        {
            get { return _tomsTurn; }
            set
            {
                _tomsTurn = value;
                // The setter is also called from the timer thread, so the image change is queued
                // onto the dispatcher.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    currentPalyerImage.Source = _tomsTurn ? new BitmapImage(new Uri("pack://application:,,,/Images/tom.jpg")) : new BitmapImage(new Uri("pack://application:,,,/Images/jerry.jpg"));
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

            //Find Jerries, registered so their storyboards can target them by name
            for (int buttonCounter = 1; buttonCounter < 16; buttonCounter++)
            {
                var button = FindControls.FindChild<Button>(this, "jerry" + buttonCounter);
                this.RegisterName(button.Name, button);
                Panel.SetZIndex(button, 3);
            }

            //Jerry moves first
            TomsTurn = false;
            _timer.Start();
        }

        /// <summary>
        /// Creates the toms at designated area
        /// </summary>
        private void CreateToms()
        {
            int index = 1;
            foreach (var position in _tomPosition)
            {
                var btn = new Button
                {
                    Content = new TomUc(),
                    Height = 40,
                    Width = 40,
                    Name = "tom" + index,
                    Margin = GetPieceMargin(position)
                };
                btn.Click += TomButtonClick;
                Panel.SetZIndex(btn, 4);
                mainCanvas.Children.Add(btn);
                this.RegisterName(btn.Name, btn);
                _currentPositions[position] = btn.Name;
                index++;
            }
        }

        /// <summary>
        /// When Tom Button is clicked, highlights where that tom may go
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TomButtonClick(object sender, RoutedEventArgs e)
        {
            if (!TomsTurn) return;
            GrayOutNodes();
            var btn = (Button)sender;
            _currentTom = btn.Name;
            foreach (var path in Map.Items[GetCurrentPosition(btn.Name)])
            {
                // An empty neighbour is a step; an empty node beyond a jerry is a capture.
                int? target = null;
                if (_currentPositions[path.First] == null)
                    target = path.First;
                else if (IsJerry(path.First) && path.Second.HasValue && _currentPositions[path.Second.Value] == null)
                    target = path.Second;
                if (target.HasValue)
                    FindControls.FindChild<Button>(this, "button" + target.Value).Background = new SolidColorBrush(Colors.LightGreen);
            }
        }

        /// <summary>
        /// On Node Click, moves the picked tom there
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NodeClick(object sender, RoutedEventArgs e)
        {
            var node = (Button)sender;
            // Only nodes painted LightGreen by TomButtonClick accept a click.
            if (node.Background.ToString() != Colors.LightGreen.ToString()) return;
            TomsTurn = false;
            var from = GetCurrentPosition(_currentTom);
            var to = Convert.ToInt32(node.Tag);
            MovePiece(_currentTom, GetPieceMargin(to), 0.5);

            //A landing beyond a jerry captures it
            var jump = Map.Items[from].FirstOrDefault(path => path.Second == to && IsJerry(path.First));
            if (jump != null)
            {
                var jerryButton = FindControls.FindChild<Button>(this, _currentPositions[jump.First]);
                var currentMargin = jerryButton.Margin;
                MovePiece(jerryButton.Name, new Thickness(currentMargin.Left, currentMargin.Top + mainCanvas.ActualHeight, 0, 0), 1);
                _currentPositions[jump.First] = null;
                NumberOfJerryDead += 1;
            }
            _currentPositions[from] = null;
            _currentPositions[to] = _currentTom;
            GrayOutNodes();

            if (NumberOfJerryDead >= 7)
            {
                MessageBox.Show("Tom wins the match!", "You Win!",
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.IsEnabled = false;
                return;
            }
            _timer.Start();
        }

        /// <summary>
        /// When N seconds passes and Tom completes his game, Jerry moves
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTomCompleted(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!MoveJerry())
                    {
                        MessageBox.Show("Stalemate!, there are no valid moves left for jerry", "Draw",
                                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        this.IsEnabled = false;
                    }
                    else if (IsAnyTomSouurounded())
                    {
                        MessageBox.Show("Jerry wins the match!", "You Loose!",
                                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        this.IsEnabled = false;
                    }
                }));
            }
            finally
            {
                TomsTurn = true;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Places the next jerry on an empty node, or once all are in, steps a jerry to an empty
        /// neighbour
        /// </summary>
        /// <returns>false if no jerry can move</returns>
        private bool MoveJerry()
        {
            string jerryName;
            int to;
            if (_numberOfJerryIn < 15)
            {
                jerryName = "jerry" + (_numberOfJerryIn + 1);
                var emptyNodes = _currentPositions.Where(item => item.Value == null).Select(item => item.Key).ToList();
                to = emptyNodes[_random.Next(0, emptyNodes.Count)];
                _numberOfJerryIn++;
            }
            else
            {
                var moves = _currentPositions.Where(item => IsJerry(item.Key))
                    .SelectMany(item => Map.Items[item.Key].Where(path => _currentPositions[path.First] == null)
                        .Select(path => new { From = item.Key, To = path.First }))
                    .ToList();
                if (moves.Count == 0) return false;
                var move = moves[_random.Next(0, moves.Count)];
                to = move.To;
                jerryName = _currentPositions[move.From];
                _currentPositions[move.From] = null;
            }
            MovePiece(jerryName, GetPieceMargin(to), 0.5);
            _currentPositions[to] = jerryName;
            return true;
        }

        /// <summary>
        /// Checks if any tom is surrounded by jerry, by the rule of JerryGamePlan
        /// </summary>
        /// <returns></returns>
        private bool IsAnyTomSouurounded()
        {
            return _currentPositions.Where(item => item.Value != null && item.Value.Contains("tom"))
                .Any(item => Map.Items[item.Key].All(path => IsJerry(path.First) && (path.Second == null || IsJerry(path.Second.Value))));
        }

        /// <summary>
        /// Tells if a jerry stands on the node
        /// </summary>
        private bool IsJerry(int node)
        {
            return _currentPositions[node] != null && _currentPositions[node].Contains("jerry");
        }

        /// <summary>
        /// Gets the Current Position of a button, -1 when no node holds it
        /// </summary>
        private int GetCurrentPosition(string buttonName)
        {
            return _currentPositions.Where(item => item.Value == buttonName).Select(item => item.Key).DefaultIfEmpty(-1).First();
        }

        /// <summary>
        /// The margin of a 40-pixel piece standing on the node
        /// </summary>
        private Thickness GetPieceMargin(int buttonNumber)
        {
            var margin = FindControls.FindChild<Button>(this, "button" + buttonNumber).Margin;
            return new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
        }

        /// <summary>
        /// Slides a piece to the margin
        /// </summary>
        private void MovePiece(string name, Thickness to, double seconds)
        {
            var button = FindControls.FindChild<Button>(this, name);
            var marginAnimation = new ThicknessAnimation
            {
                Duration = TimeSpan.FromSeconds(seconds),
                FillBehavior = FillBehavior.HoldEnd,
                From = button.Margin,
                To = to
            };
            Storyboard.SetTargetName(marginAnimation, name);
            Storyboard.SetTargetProperty(marginAnimation, new PropertyPath(FrameworkElement.MarginProperty));
            var storyBoard = new Storyboard { Children = { marginAnimation } };
            storyBoard.Begin(this);
        }

        /// <summary>
        /// Grays out every node
        /// </summary>
        private void GrayOutNodes()
        {
            for (int buttonCounter = 1; buttonCounter < 24; buttonCounter++)
            {
                FindControls.FindChild<Button>(this, "button" + buttonCounter).Background = new SolidColorBrush(Colors.DarkGray);
            }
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
                TomGamePlan tom = new TomGamePlan();
                tom.Show();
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
        #endregion
    }
}
