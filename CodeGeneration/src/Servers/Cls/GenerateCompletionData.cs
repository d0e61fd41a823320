/*
 * An AvalonEdit completion entry whose icon and insertion behavior depend on its
 * CompletionFieldTypes kind. When an entry is chosen, Complete reads the document text before the
 * caret and, by kind, does one of three things: replaces the segment, rewrites the last dotted
 * method segment, or rebuilds the last '@' expression. Class and Html entries also build up the
 * static LastStr, which all entries share, so one selection shapes how the next one is written.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using DbModels;
using SOLVARIAPrism.Helpers;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CompletionFiledTypes = DbModels.CompletionFieldTypes;

namespace CodeGeneration.Servers.Cls
{
    public class GenerateCompletionData : ICompletionData
    {
        /// <summary>
        /// This is the constructor for the simple case: InputText stays null and CurPos stays
        /// unset.
        /// </summary>
        public GenerateCompletionData(string text, CompletionFiledTypes fieldTypes)
        {
            Text = text;
            FieldTypes = fieldTypes;
        }
        /// <summary>
        /// showText is what the list displays and what Complete inserts; inputText and curPos are
        /// stored alongside it.
        /// </summary>
        public GenerateCompletionData(string showText, string inputText, int curPos, CompletionFiledTypes fieldTypes)
        {
            Text = showText;
            _InputText = inputText;
            CurPos = curPos;
            FieldTypes = fieldTypes;
        }
        /// <summary>
        /// The icons are loaded once per type from the CodeGeneration assembly's Images resources
        /// and shared by all entries.
        /// </summary>
        static ImageSource Class = new BitmapImage(new Uri("pack://application:,,,/CodeGeneration;component/Images/lei.png", UriKind.RelativeOrAbsolute));
        static ImageSource Method = new BitmapImage(new Uri("pack://application:,,,/CodeGeneration;component/Images/event.ico", UriKind.RelativeOrAbsolute));
        static ImageSource Property = new BitmapImage(new Uri("pack://application:,,,/CodeGeneration;component/Images/and.ico.png", UriKind.RelativeOrAbsolute));
        static ImageSource Html = new BitmapImage(new Uri("pack://application:,,,/CodeGeneration;component/Images/html.png", UriKind.RelativeOrAbsolute));
        static ImageSource HtmlGreen = new BitmapImage(new Uri("pack://application:,,,/CodeGeneration;component/Images/html_green.png", UriKind.RelativeOrAbsolute));

        static ImageSource Enum = new BitmapImage(new Uri("pack://application:,,,/CodeGeneration;component/Images/enum.png", UriKind.RelativeOrAbsolute));
        readonly string _InputText;
        int? _CurPos;
        public ImageSource Image
        {
            get
            {
                // Maps each kind to its icon. Var uses the enum icon, and any kind not listed gets
                // no icon.
                return
                    FieldTypes == CompletionFiledTypes.Method ? Method
              : FieldTypes == CompletionFiledTypes.Props ? Property
              : FieldTypes == CompletionFiledTypes.Class ? Class
              : FieldTypes == CompletionFiledTypes.Html ? Html
              : FieldTypes == CompletionFiledTypes.HtmlGreenAdd ? HtmlGreen
              : FieldTypes == CompletionFiledTypes.Var ? Enum : null;
            }
        }

        public string Text { get; private set; }

        public string InputText
        {
            get
            {
                return _InputText;
            }
        }

        public int? CurPos { get => _CurPos; set => _CurPos = value; }

        public CompletionFiledTypes FieldTypes { get; }

        // Use this property if you want to show a fancy UIElement in the list.
        public object Content
        {
            get { return this.Text; }
        }

        /// <summary>
        /// A free description object that can be set after construction; it is null until then.
        /// </summary>
        object _Description;
        public object Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;

            }
        }

        public double Priority
        {
            // Every entry reports the same priority, so none is favored over another.
            get { return 0; }
        }

        /// <summary>
        /// Shared by every entry and every call. It holds the expression built by earlier Class and
        /// Html completions, which the next such completion wraps or extends.
        /// </summary>
        static string _LastStr;

        public static string LastStr
        {
            get { return GenerateCompletionData._LastStr; }
            set
            {
                _LastStr = value;
            }
        }

        /// <summary>
        /// Applies the completion. Method, Class/Html and Var entries rewrite the text before the
        /// caret rather than just the segment, and then move the caret.
        /// </summary>
        public void Complete(TextArea textArea, ISegment completionSegment,
            EventArgs insertionRequestEventArgs)
        {
            // A snapshot taken before any edit. splitBeforeCaret keeps reading this snapshot even
            // after the document has changed.
            var documentText = textArea.Document.Text;
            var textString = textArea.Document.Text;
            var lastSegment = "";
            // Sets textString to the text before the caret, replaces the completion segment with
            // Text, and splits textString on the separator. When the part after the last '@' holds
            // both '[' and ']', that part is cut back to the text before its '['. For example,
            // a@b["x"] becomes a@b.
            Func<string, string[]> splitBeforeCaret = (separator) =>
            {
                // Works on the text before the caret, from its last '@' (or from its start when it
                // holds none).
                textString = documentText.Substring(0, textArea.Caret.Offset);
                var lastAtPart = textString.Substring(Math.Max(0, textString.LastIndexOf("@")));
                // The document changes here, but textString still comes from the earlier snapshot,
                // so callers work on the pre-completion text.
                textArea.Document.Replace(completionSegment, this.Text);
                if (lastAtPart.Contains("[") && lastAtPart.Contains("]"))
                {
                    var beforeIndexer = lastAtPart.Substring(0, lastAtPart.IndexOf("["));
                    var fromIndexerEnd = lastAtPart.Substring(lastAtPart.IndexOf("]"));
                    if (fromIndexerEnd != textString)
                    {
                        textString = textString.Substring(0, textString.Length - lastAtPart.Length) + beforeIndexer;
                    }
                }
                return textString.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);

            };
            if (FieldTypes == CompletionFiledTypes.Method)
            {
                var beforeCaret = textArea.Document.Text.Substring(0, textArea.Caret.Offset);
                // A '.' must come before the caret. With none, LastIndexOf returns -1 and
                // Substring throws.
                var beforeDot = beforeCaret.Substring(0, beforeCaret.LastIndexOf("."));
                var afterCaret = textArea.Document.Text.Substring(textArea.Caret.Offset);
                var parts = beforeDot.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                // If nothing but dots precedes the last dot, parts is empty and this index throws.
                lastSegment = parts[parts.Length - 1];
                // For example, with the caret after "Model.", beforeDot is "Model" and there is
                // one part. Everything before the caret is replaced by Text + "." and the caret
                // lands right after Text.
                if (parts.Length == 1)
                {
                    textArea.Document.Text = this.Text + '.' + afterCaret;
                    textArea.Caret.Offset = this.Text.Length;

                }
                else
                {
                    // Otherwise the method name up to '(' (or the whole entry text) replaces the
                    // last dotted segment, and the caret goes just after the name.
                    var methodName = this.Text.Split('(')[0];
                    // For example, with beforeCaret "a.b.xx", beforeDot is "a.b", lastSegment is
                    // "b" and Text is "Foo(x)". This gives "a.Foo(" + afterCaret, with the caret
                    // at 2 + 3 = 5, just before "(".
                    textArea.Document.Text = beforeDot.Remove(beforeDot.LastIndexOf(lastSegment), lastSegment.Length).Insert(beforeDot.LastIndexOf(lastSegment), methodName) + '(' + afterCaret;
                    textArea.Caret.Offset = beforeDot.LastIndexOf(lastSegment) + methodName.Length;

                }
            }
            else if (FieldTypes == CompletionFiledTypes.Props)
            {
                // Props entries only replace the segment with Text; the split result is not used.
                splitBeforeCaret(".");
            }
            else if (FieldTypes == CompletionFiledTypes.Class || FieldTypes == CompletionFiledTypes.Html || FieldTypes == CompletionFiledTypes.HtmlGreenAdd)
            {
                var parts = splitBeforeCaret("@");
                // Class and Html entries act only when '@' is the last character before the caret
                // and more than one '@' part exists; otherwise the segment replacement inside the
                // helper is all that happens.
                if (textString.LastIndexOf('@') == textString.Length - 1)
                {
                    if (parts.Length > 1)
                    {
                        var lastPart = parts[parts.Length - 1];
                        var newLastStr = LastStr;
                        // LastStr must not be null on this path, because StartsWith runs before
                        // the empty check below. A value with no '(' that ends with ')' is
                        // wrapped, so ",1)" becomes "Subs(0,1))".
                        if (!LastStr.StartsWith("["))
                        {
                            if (!LastStr.Contains("(") && LastStr.EndsWith(")"))
                            {
                                newLastStr = "Subs(0" + LastStr + ")";
                            }
                        }

                        // Single-quoted indexers become double-quoted, so ['Id'] turns into
                        // ["Id"]. This changes LastStr itself, while newLastStr keeps the value
                        // read before the change.
                        _LastStr = _LastStr.Replace("['", "[\"");
                        _LastStr = _LastStr.Replace("']", "\"]");
                        if (!string.IsNullOrEmpty(LastStr))
                        {
                            // The part of Text beyond lastPart's length is taken as the constant
                            // name, so lastPart "Na" with Text "NameX" gives "meX". A Text shorter
                            // than lastPart makes Substring throw.
                            var constantName = Text.Substring(lastPart.Length);
                            var has = false;
                            // Only const fields are compared, meaning fields that are literal and
                            // not readonly.
                            foreach (var item in typeof(Enums.CodeTemplateLogicKeyValuePair).GetFields())
                            {
                                if (item.IsLiteral && !item.IsInitOnly)
                                {
                                    if (item.Name == constantName)
                                    {
                                        has = true;
                                        break;
                                    }
                                }
                            }
                            // A matching constant restarts LastStr as Text. Otherwise Text is
                            // appended to newLastStr, and Class entries add a ';' after it.
                            if (has)
                            {
                                LastStr = Text;
                            }
                            else
                            {
                                LastStr = newLastStr + (FieldTypes == CompletionFiledTypes.Class ? (Text + ";") : Text);
                            }
                        }
                        // The text before the caret is rewritten with only its last segment
                        // replaced; the text after the caret stays, and the caret ends before it.
                        textArea.Document.Remove(0, textArea.Caret.Offset);
                        // For example, textString "a@b@" splits into parts "a" and "b", so
                        // lastPart is "b". With LastStr "L", the text becomes "a@@(L@" and the
                        // caret goes to 4 - 1 + 3 = 6.
                        textArea.Document.Insert(0, textString.Remove(textString.LastIndexOf(lastPart), lastPart.Length).Insert(textString.LastIndexOf(lastPart), "@(" + LastStr));
                        textArea.Caret.Offset = textString.Length - lastPart.Length + ("@(" + LastStr).Length;
                    }
                }
            }
            else if (FieldTypes == CompletionFiledTypes.Var)
            {
                var parts = splitBeforeCaret("@");
                // Removes the last '@' part before the caret and puts the entry text followed by ';'
                // there; the text after the caret stays.
                textArea.Document.Remove(0, textArea.Caret.Offset);
                // For example, "x = @na" with Text "Name" splits into "x = " and "na". Removing
                // "na" and trimming leaves "x = @", which becomes "x = @Name;". The caret is not
                // moved afterwards.
                textArea.Document.Insert(0, textString.Remove(textString.LastIndexOf(parts[parts.Length - 1]), parts[parts.Length - 1].Length).Trim() + Text + ";");
            }
            else
            {
                // Any other kind is a plain segment replacement.
                textArea.Document.Replace(completionSegment, this.Text);
            }
        }







    }
}
