// SKELETON: compiling placeholder, to be replaced by the real implementation.
using System.Windows;

namespace SynoDor;

internal class ShouldISaveWindow : Window
{
    public ShouldISaveWindow(string message) { }
    public bool Save { get; private set; }
}
