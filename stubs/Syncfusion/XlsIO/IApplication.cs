// Stands in for Syncfusion.XlsIO.IApplication: the workbook collection plus the password events raised while a
// protected workbook is opened.
namespace Syncfusion.XlsIO;

public interface IApplication
{
    ExcelDataProviderType DataProviderType { get; set; }

    IWorkbooks Workbooks { get; }

    // Raised when a workbook needs a password; the handler puts it in NewPassword.
    event PasswordRequiredEventHandler OnPasswordRequired;

    // Raised when the password given was wrong; the handler puts another in NewPassword, or leaves it empty to give up.
    event PasswordRequiredEventHandler OnWrongPassword;
}
