using Prism.Regions;
using SupervisionApp.Core;
using System.Windows;

namespace AppUI
{
    /// <summary>
    /// The shell: the shared Back button over the ContentRegion's current screen.
    /// </summary>
    public partial class MainWindow : Window
    {
        public IApplicationCommands ApplicationCommands { get; }
        public IRegion ContentRegion { get; }

        public MainWindow(IApplicationCommands applicationCommands, IRegion contentRegion)
        {
            ApplicationCommands = applicationCommands;
            ContentRegion = contentRegion;
            InitializeComponent();
            DataContext = this;
        }
    }
}
