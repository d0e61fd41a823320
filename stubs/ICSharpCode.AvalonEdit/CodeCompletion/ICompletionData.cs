// Stand-in for AvalonEdit's ICompletionData (ICSharpCode.AvalonEdit.CodeCompletion); not the real library.
using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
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
