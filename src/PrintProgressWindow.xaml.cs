/*
 * Shows print progress in percent and lets the user ask to cancel by button or Escape. Both only
 * set CancelPrint and change the caption, so the printing code has to poll the flag, which is
 * never reset.
 */
using System.Windows;
using System.Windows.Input;

namespace SynoDor
{
    /// <summary>
    /// Interaktionslogik für PrintProgressWindow.xaml
    /// </summary>
    public partial class PrintProgressWindow : Window
    {
        public bool CancelPrint { get; private set; }

        public PrintProgressWindow()
        {
            InitializeComponent();
        }

        public void SetCaption(string caption)
        {
            MessageTextBlock.Text = caption;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CancelPrint = true;
            SetCaption("Canceling...");
        }

        public void SetProgress(int progress)
        {
            progressBar.Value = progress;
            // Given 40, the bar moves to 40 and the text reads "40 %".
            PercentTextBlock.Text = $"{progress} %";
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape) return;

            CancelPrint = true;
            SetCaption("Canceling...");
        }
    }
}
