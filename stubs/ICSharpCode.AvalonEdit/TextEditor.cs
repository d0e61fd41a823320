// Stand-in for AvalonEdit's TextEditor (ICSharpCode.AvalonEdit); not the real library.
using System;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// Code editor control: its TextArea, a text box kept in step with the TextDocument, shows the text
    /// and takes typing, caret and selection, in the editor's font. No colouring, folding or line numbers.
    /// </summary>
    public class TextEditor : ContentControl
    {
        /// <summary>
        /// The text as a dependency property. Setting it (SetValue, SetCurrentValue, a binding)
        /// replaces the document's text without raising TextChanged.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(TextEditor), new PropertyMetadata(string.Empty, OnTextPropertyChanged));

        /// <summary>
        /// Whether line numbers are shown.
        /// </summary>
        public static readonly DependencyProperty ShowLineNumbersProperty = DependencyProperty.Register(
            nameof(ShowLineNumbers), typeof(bool), typeof(TextEditor), new PropertyMetadata(false));

        /// <summary>
        /// The syntax highlighting in use.
        /// </summary>
        public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register(
            nameof(SyntaxHighlighting), typeof(IHighlightingDefinition), typeof(TextEditor), new PropertyMetadata(null));

        private bool _copyingToProperty;
        private bool _settingFromProperty;

        /// <summary>
        /// Creates an editor with an empty document.
        /// </summary>
        public TextEditor()
        {
            Document = new TextDocument();
            TextArea = new TextArea(Document);
            Document.Changed += OnDocumentChanged;
            Content = TextArea;
            Focusable = false;
        }

        /// <summary>
        /// Raised after the text changed, except when it was set through TextProperty.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// The document edited.
        /// </summary>
        public TextDocument Document { get; }

        /// <summary>
        /// The editing part: document, caret and typed-text event.
        /// </summary>
        public TextArea TextArea { get; }

        /// <summary>
        /// The whole text; setting it replaces the document's text and raises TextChanged.
        /// </summary>
        public string Text
        {
            get
            {
                return Document.Text;
            }
            set
            {
                Document.Text = value;
            }
        }

        /// <summary>
        /// Offset of the caret.
        /// </summary>
        public int CaretOffset
        {
            get
            {
                return TextArea.Caret.Offset;
            }
            set
            {
                TextArea.Caret.Offset = value;
            }
        }

        /// <summary>
        /// Length of the selection; with nothing selected, setting it selects from the caret on.
        /// </summary>
        public int SelectionLength
        {
            get
            {
                return TextArea.SelectionLength;
            }
            set
            {
                TextArea.SelectionLength = Math.Max(0, value);
            }
        }

        /// <summary>
        /// The selected text, empty when nothing is selected; setting it replaces the selection.
        /// </summary>
        public string SelectedText
        {
            get
            {
                return TextArea.SelectedText;
            }
            set
            {
                TextArea.SelectedText = value;
            }
        }

        /// <summary>
        /// Whether typing is refused.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return TextArea.IsReadOnly;
            }
            set
            {
                TextArea.IsReadOnly = value;
            }
        }

        /// <summary>
        /// Whether line numbers are shown.
        /// </summary>
        public bool ShowLineNumbers
        {
            get
            {
                return (bool)GetValue(ShowLineNumbersProperty);
            }
            set
            {
                SetValue(ShowLineNumbersProperty, value);
            }
        }

        /// <summary>
        /// The syntax highlighting in use.
        /// </summary>
        public IHighlightingDefinition SyntaxHighlighting
        {
            get
            {
                return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty);
            }
            set
            {
                SetValue(SyntaxHighlightingProperty, value);
            }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (TextEditor)d;
            if (editor._copyingToProperty)
            {
                return;
            }
            editor._settingFromProperty = true;
            try
            {
                editor.Document.Text = (string)e.NewValue;
            }
            finally
            {
                editor._settingFromProperty = false;
            }
        }

        /// <summary>
        /// Copies the text to TextProperty and raises TextChanged.
        /// </summary>
        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            if (_settingFromProperty)
            {
                return;
            }
            _copyingToProperty = true;
            try
            {
                SetCurrentValue(TextProperty, Document.Text);
            }
            finally
            {
                _copyingToProperty = false;
            }
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
