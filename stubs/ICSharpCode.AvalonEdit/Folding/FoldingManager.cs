// Stand-in for AvalonEdit's FoldingManager (ICSharpCode.AvalonEdit.Folding); not the real library.
using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding
{
    /// <summary>
    /// Keeps the foldings of a text area. The stand-in keeps the list; nothing is drawn.
    /// </summary>
    public class FoldingManager
    {
        private readonly List<NewFolding> _foldings = new List<NewFolding>();

        private FoldingManager()
        {
        }

        /// <summary>
        /// Makes a folding manager for the text area.
        /// </summary>
        public static FoldingManager Install(TextArea textArea)
        {
            if (textArea == null)
            {
                throw new ArgumentNullException(nameof(textArea));
            }
            return new FoldingManager();
        }

        /// <summary>
        /// Removes every folding.
        /// </summary>
        public void Clear()
        {
            _foldings.Clear();
        }

        /// <summary>
        /// Replaces the foldings with the new ones; firstErrorOffset is -1 when the text had no error.
        /// </summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            _foldings.Clear();
            _foldings.AddRange(newFoldings);
        }
    }
}
