// Stand-in for HandyControl (not served here): MessageBox.Success shows the message
// in a plain WPF message box with an information icon.
namespace HandyControl.Controls
{
    public static class MessageBox
    {
        public static System.Windows.MessageBoxResult Success(string message, string caption)
        {
            return System.Windows.MessageBox.Show(message, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }
    }
}
