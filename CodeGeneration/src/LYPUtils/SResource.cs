/*
 * A content control that shows either a PNG from the application's Images folder or a path
 * geometry filled from a named brush resource. Each setter replaces Content, so the last one set
 * wins, and both are write-only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace LYPUtils
{
    /// <summary>
    /// 图标：Images下的图片，或用画刷资源填充的路径图形
    /// </summary>
    public class SResource : ContentControl
    {
        /// <summary>
        /// 图片名称，即Images目录下的png文件名
        /// </summary>
        public string ResourceName
        {
            // The relative pack URI points at Images/<name>.png compiled into the CodeGeneration
            // assembly.
            set { Content = new Image { Source = new BitmapImage(new Uri($"/CodeGeneration;component/Images/{value}.png", UriKind.Relative)) }; }
        }

        /// <summary>
        /// 路径图形
        /// </summary>
        public Geometry Resource
        {
            // The brush is looked up once, when Resource is set, so FillToResource must be set
            // first. A missing or non-brush resource leaves Fill null.
            set { Content = new Path { Data = value, Stretch = Stretch.Uniform, Stroke = Brushes.SteelBlue, Fill = TryFindResource(FillToResource ?? string.Empty) as Brush }; }
        }

        /// <summary>
        /// 填充画刷的资源名
        /// </summary>
        public string FillToResource { get; set; }
    }
}
