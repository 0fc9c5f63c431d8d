// Stand-in for MahApps.Metro (not served here): MetroWindow as a plain Window,
// under the XAML namespace that MainWindow.xaml and LoadLogWindow.xaml use.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
