// Stand-in for the editor's ICompletionData (CSharp.WpfEdit.CodeCompletion, AvalonEdit's layout); not the real library.
using System;
using System.Windows.Media;
using CSharp.WpfEdit.Document;
using CSharp.WpfEdit.Editing;

namespace CSharp.WpfEdit.CodeCompletion
{
    /// <summary>
    /// One entry of a completion list.
    /// </summary>
    public interface ICompletionData
    {
        /// <summary>
        /// Icon shown before the entry.
        /// </summary>
        ImageSource Image { get; }

        /// <summary>
        /// Text the entry stands for.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// What the list shows for the entry.
        /// </summary>
        object Content { get; }

        /// <summary>
        /// Tooltip of the entry.
        /// </summary>
        object Description { get; }

        /// <summary>
        /// Order weight of the entry.
        /// </summary>
        double Priority { get; }

        /// <summary>
        /// Puts the entry into the text area over completionSegment.
        /// </summary>
        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }
}
