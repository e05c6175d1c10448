using System.Windows;
using System.Windows.Controls;

namespace TomAndJerryGame.UserControls
{
    /// <summary>
    /// Interaction logic for TomUc.xaml
    /// </summary>
    public partial class TomUc : UserControl
    {
        /// <summary>
        /// The XAML declares no content, so this control shows nothing by itself.
        /// </summary>
        public TomUc()
        {
            InitializeComponent();
        }
    }
}
