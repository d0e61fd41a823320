using System.Windows.Media;

namespace LYPUtils
{
    /// <summary>
    /// 图标的路径图形
    /// </summary>
    public static class PathGeometryHelper
    {
        /// <summary>
        /// 图标的画刷资源名
        /// </summary>
        public const string ResourceKey_Blue1BrushKey = "Blue1Brush";

        /// <summary>
        /// 文本文档图标
        /// </summary>
        public static Geometry TextToTextDocument { get; } = Geometry.Parse("M2,0 L10,0 L14,4 L14,16 L2,16 Z M4,6 L12,6 M4,9 L12,9 M4,12 L12,12");
    }
}
