// Stand-in for MahApps.Metro's MessageDialogResult (MahApps.Metro.Controls.Dialogs); not the real library.
namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>
    /// The button a message dialog was closed with.
    /// </summary>
    public enum MessageDialogResult
    {
        /// <summary>Cancel or No.</summary>
        Negative,
        /// <summary>OK or Yes.</summary>
        Affirmative
    }
}
