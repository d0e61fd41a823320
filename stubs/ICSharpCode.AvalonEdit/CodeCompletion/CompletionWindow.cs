// Stand-in for AvalonEdit's CompletionWindow (ICSharpCode.AvalonEdit.CodeCompletion); not the real library.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>
    /// A small window just below the caret listing completion entries for a text area. The chosen entry
    /// completes the text from the caret offset the window was opened at to the caret offset now; the
    /// window then closes. Shown, it leaves the focus in the text area, so typing goes on there, and
    /// takes the text area's Up, Down (move the selection), Enter, Tab (insert the selected entry) and
    /// Escape (close). It also closes when the caret moves before its offset, or the text area loses
    /// the keyboard focus to anything but this window.
    /// </summary>
    public class CompletionWindow : Window
    {
        private readonly TextArea _textArea;
        private readonly int _startOffset;
        private bool _closed;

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
            var source = PresentationSource.FromVisual(textArea);
            var caret = textArea.GetRectFromCharacterIndex(textArea.CaretIndex);
            if (source != null && !caret.IsEmpty)
            {
                var below = source.CompositionTarget.TransformFromDevice.Transform(textArea.PointToScreen(caret.BottomLeft));
                Left = below.X;
                Top = below.Y;
            }
            textArea.PreviewKeyDown += OnTextAreaPreviewKeyDown;
            textArea.SelectionChanged += OnTextAreaSelectionChanged;
            textArea.LostKeyboardFocus += OnTextAreaLostKeyboardFocus;
        }

        /// <summary>
        /// The list of entries.
        /// </summary>
        public CompletionList CompletionList { get; }

        /// <summary>
        /// The handlers on the text area go with the window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            _closed = true;
            _textArea.PreviewKeyDown -= OnTextAreaPreviewKeyDown;
            _textArea.SelectionChanged -= OnTextAreaSelectionChanged;
            _textArea.LostKeyboardFocus -= OnTextAreaLostKeyboardFocus;
            base.OnClosed(e);
        }

        private void OnTextAreaPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                case Key.Down:
                    if (CompletionList.Items.Count > 0)
                    {
                        var index = CompletionList.SelectedIndex + (e.Key == Key.Down ? 1 : -1);
                        CompletionList.SelectedIndex = Math.Max(0, Math.Min(index, CompletionList.Items.Count - 1));
                        CompletionList.ScrollIntoView(CompletionList.SelectedItem);
                    }
                    e.Handled = true;
                    break;
                case Key.Enter:
                case Key.Tab:
                    if (CompletionList.SelectedItem != null)
                    {
                        e.Handled = true;
                        OnInsertionRequested(this, e);
                    }
                    break;
                case Key.Escape:
                    e.Handled = true;
                    Close();
                    break;
            }
        }

        private void OnTextAreaSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (_textArea.CaretIndex < _startOffset)
            {
                Close();
            }
        }

        private void OnTextAreaLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!(e.NewFocus is Visual focus && IsAncestorOf(focus)))
            {
                Close();
            }
        }

        private void OnInsertionRequested(object sender, EventArgs e)
        {
            if (CompletionList.SelectedItem is ICompletionData data)
            {
                var end = Math.Max(_startOffset, _textArea.Caret.Offset);
                data.Complete(_textArea, new TextSegment(_startOffset, end - _startOffset), e);
            }
            if (!_closed)
            {
                // The completion's edit may have closed the window already.
                Close();
            }
        }
    }
}
