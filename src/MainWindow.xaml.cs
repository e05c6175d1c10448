using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TomAndJerryGame.Class;



namespace TomAndJerryGame
{
    /// <summary>   
    /// Main Window    
    /// </summary>
    public partial class MainWindow : Window
    {  
        public MainWindow()
        {

            // The shared map is prepared before the window is built, so it is ready before either
            // game board can be opened from this screen.
            Map.Initialize();
            InitializeComponent();
      // ایجاد و راه‌اندازی کامپوننت‌های رابط کاربری     

        }
        
        /// <summary>
        /// Tom s player
        /// </summary>
       
        private void BtnTomClick(object sender, RoutedEventArgs e)
        {
            TomGamePlan tom = new TomGamePlan();
            // The board is shown before this window closes, so the application still has an open
            // window and keeps running.
            tom.Show();
            this.Close();
        }


       

        /// <summary>
        /// Jerry s player
        /// </summary>
        private void BtnJerryClick(object sender, RoutedEventArgs e)
        {
            JerryGamePlan jerry = new JerryGamePlan();
            jerry.Show();
            this.Close();
        }

    
    }
}
