// Stands in for Syncfusion.XlsIO.PasswordRequiredEventArgs: carries the password a handler supplies.
namespace Syncfusion.XlsIO;

public class PasswordRequiredEventArgs : EventArgs
{
    public string NewPassword { get; set; }
}
