/*
 * Inserts extra text lines into generated output, either after a marker line or at the end.
 */
using System.Collections.Generic;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 把合并内容并入生成的文件
    /// </summary>
    public class CombineService
    {
        /// <summary>
        /// 把合并内容插到含有合并标记的第一行之后；没有标记时接在末尾
        /// </summary>
        public List<string> Run(List<string> lines, string combineContent, string combineKey)
        {
            // Works on a copy, so the caller's list is left unchanged.
            var result = new List<string>(lines);
            var index = result.FindIndex(l => l.Contains(combineKey));
            var contentLines = combineContent.Replace("\r\n", "\n").Split('\n');
            // For example, [a, //k, b] with key "//k" and content "x\r\ny" gives [a, //k, x, y,
            // b]; without a match, x and y are appended.
            result.InsertRange(index < 0 ? result.Count : index + 1, contentLines);
            return result;
        }
    }
}
