using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using System.Collections.Generic;
using System.Linq;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// Allows producing foldings from a document based on braces.
    /// </summary>
    public class BraceFoldingStrategy
    {
        #region 私有字段

        private char openingBrace= '[';
        private string openingBraceHTML = "NewFoldStart";
        private char closingBrace = ']';
        private string closingBraceHTML = "NewFoldEnd";
        #endregion
        #region 公开属性

        /// <summary>
        /// Gets/Sets the opening brace. The default value is '['.
        /// </summary>
        public char OpeningBrace
        {
            get { return openingBrace; }
            set { openingBrace = value; }
        }
        /// <summary>
        /// Gets/Sets the opening marker. The default value is "NewFoldStart".
        /// </summary>
        public string OpeningBraceHTML
        {
            get { return openingBraceHTML; }
            set { openingBraceHTML = value; }
        }
        /// <summary>
        /// Gets/Sets the closing brace. The default value is ']'.
        /// </summary>
        public char ClosingBrace
        {
            get { return closingBrace; }
            set { closingBrace = value; }
        }
        /// <summary>
        /// Gets/Sets the closing marker. The default value is "NewFoldEnd".
        /// </summary>
        public string ClosingBraceHTML
        {
            get { return closingBraceHTML; }
            set { closingBraceHTML = value; }
        }
        #endregion
        #region 构造函数

        /// <summary>
        /// Creates a new BraceFoldingStrategy.
        /// </summary>
        public BraceFoldingStrategy()
        {

        }

        #endregion
        #region 公开方法

        /// <summary>
        /// Create <see cref="NewFolding"/>s for the specified document and updates the folding manager with them.
        /// </summary>
        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            int firstErrorOffset;
            IEnumerable<NewFolding> newFoldings = CreateNewFoldings(document, out firstErrorOffset);
            manager.UpdateFoldings(newFoldings, firstErrorOffset);
        }

        /// <summary>
        /// Create <see cref="NewFolding"/>s for the specified document.
        /// </summary>
        public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            // Always reports -1, meaning no error offset, whatever the document holds.
            firstErrorOffset = -1;
            return CreateNewFoldings(document as ITextSource);
        }

        /// <summary>
        /// Create <see cref="NewFolding"/>s for the specified document.
        /// </summary>
        public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
        {
            // Scans left to right for the opening and closing markers; OpeningBrace and
            // ClosingBrace are never read here, so only the string markers produce foldings.
            List<NewFolding> newFoldings = new List<NewFolding>();

            // Holds the offsets of unmatched opening markers, so each closing marker pairs with
            // the nearest open one and nested regions fold independently.
            Stack<int> startOffsets = new Stack<int>();
            string lastOpeningAndClosedBrace = null;
            for (int i = 0; i < document.TextLength; i++)
            {
                #region 添加折叠

                bool isCommu = false;
                var text = "";
                // Reads the marker only when enough text remains, so GetText never reaches past
                // the end of the document.
                if (document.TextLength - i >= openingBraceHTML.Length)
                {
                    text = document.GetText(i, openingBraceHTML.Length);
                    isCommu = text == openingBraceHTML;
                }
                if (isCommu)
                {
                    startOffsets.Push(i);
                    // Skips the rest of the marker; with the loop's own increment the scan resumes
                    // just after it. For "NewFoldStart" at offset 10, i becomes 21 and the next
                    // check is at 22.
                    i = i + openingBraceHTML.Length-1;
                    continue;
                }

                #endregion

                #region 清除折叠
                isCommu = false;
                if (document.TextLength - i >= closingBraceHTML.Length)
                {
                    text = document.GetText(i, closingBraceHTML.Length);
                    isCommu = text == closingBraceHTML;
                }
                if (isCommu)
                {
                    // A closing marker with nothing open is skipped over and produces no folding.
                    if (startOffsets.Count > 0)
                    {
                        int startOffset = startOffsets.Pop();

                        if (!(lastOpeningAndClosedBrace == openingBraceHTML && text == closingBraceHTML))
                        {
                            // The folding spans from the first character of the opening marker to
                            // just past the closing marker. For an opening marker at 0 and
                            // "NewFoldEnd" at 40, the span is 0 to 50.
                            newFoldings.Add(new NewFolding(startOffset, i + closingBraceHTML.Length));
                        }
                    }
                    i = i + closingBraceHTML.Length - 1;
                    continue;
                }
                #endregion
            }
            // Closed regions are added innermost first, so they are sorted by start offset before
            // being handed to the folding manager. Openings still unmatched at the end are
            // dropped.
            newFoldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            return newFoldings;
        }
        #endregion
    }
}
