// Stand-in for the editor's CompletionWindow (CSharp.WpfEdit.CodeCompletion, AvalonEdit's layout); not the real library.
using System;
using System.Windows;
using CSharp.WpfEdit.Document;
using CSharp.WpfEdit.Editing;

namespace CSharp.WpfEdit.CodeCompletion
{
    /// <summary>
    /// A small window listing completion entries for a text area. The chosen entry completes the
    /// text from the caret offset the window was opened at to the caret offset now; the window
    /// then closes. Shown, it leaves the focus in the text area, so typing goes on there.
    /// </summary>
    public class CompletionWindow : Window
    {
        private readonly TextArea _textArea;
        private readonly int _startOffset;

        /// <summary>
        /// A completion window for the text area, starting at its caret.
        /// </summary>
        public CompletionWindow(TextArea textArea)
        {
            _textArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            _startOffset = textArea.Caret.Offset;
            CompletionList = new CompletionList();
            CompletionList.InsertionRequested += OnInsertionRequested;
            Content = CompletionList;
            Width = 240;
            Height = 200;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            ShowActivated = false;
        }

        /// <summary>
        /// The list of entries.
        /// </summary>
        public CompletionList CompletionList { get; }

        private void OnInsertionRequested(object sender, EventArgs e)
        {
            if (CompletionList.SelectedItem is ICompletionData data)
            {
                var end = Math.Max(_startOffset, _textArea.Caret.Offset);
                data.Complete(_textArea, new TextSegment(_startOffset, end - _startOffset), e);
            }
            Close();
        }
    }
}
