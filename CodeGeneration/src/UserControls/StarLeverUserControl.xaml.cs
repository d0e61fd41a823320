namespace CodeGeneration.UserControls
{
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;
    using MahApps.Metro.Controls;
    using Xceed.Wpf.AvalonDock.Layout;

    /// <summary>
    /// StarLeverUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class StarLeverUserControl : UserControl
    {
        public StarLeverUserControl()
        {
            InitializeComponent();
        }

        #region 5个brush remark 5个画刷
        public Brush StarBrush1
        {
            get
            {
                return (Brush)GetValue(StarBrush1Property);
            }
            set
            {
                this.SetValue(StarBrush1Property, value);
            }
        }
        // Using a DependencyProperty as the backing store for StarBrush1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StarBrush1Property =
            DependencyProperty.Register("StarBrush1", typeof(Brush), typeof(StarLeverUserControl), new PropertyMetadata(Orage));

        public Brush StarBrush2
        {
            get
            {
                return (Brush)GetValue(StarBrush2Property);
            }
            set
            {
                this.SetValue(StarBrush2Property, value);
            }
        }

        // Using a DependencyProperty as the backing store for StarBrush2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StarBrush2Property =
            DependencyProperty.Register("StarBrush2", typeof(Brush), typeof(StarLeverUserControl), new PropertyMetadata(Orage));

        public Brush StarBrush3
        {
            get
            {
                return (Brush)GetValue(StarBrush3Property);
            }
            set
            {
                this.SetValue(StarBrush3Property, value);
            }
        }

        // Using a DependencyProperty as the backing store for StarBrush3.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StarBrush3Property =
            DependencyProperty.Register("StarBrush3", typeof(Brush), typeof(StarLeverUserControl), new PropertyMetadata(Orage));

        public Brush StarBrush4
        {
            get
            {
                return (Brush)GetValue(StarBrush4Property);
            }
            set
            {
                this.SetValue(StarBrush4Property, value);
            }
        }

        // Using a DependencyProperty as the backing store for StarBrush4.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StarBrush4Property =
            DependencyProperty.Register("StarBrush4", typeof(Brush), typeof(StarLeverUserControl), new PropertyMetadata(Orage));

        public Brush StarBrush5
        {
            get
            {
                return (Brush)GetValue(StarBrush5Property);
            }
            set
            {
                this.SetValue(StarBrush5Property, value);
            }
        }

        // Using a DependencyProperty as the backing store for StarBrush5.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StarBrush5Property =
            DependencyProperty.Register("StarBrush5", typeof(Brush), typeof(StarLeverUserControl), new PropertyMetadata(Orage));

        #endregion

        #region 对外公开属性
        /// <summary>
        /// 描述此用户控件的分数
        /// </summary>
        public double StarScore
        {
            get { return (double)GetValue(StarScoreProperty); }
            set { SetValue(StarScoreProperty, value); }
        }

        // Using a DependencyProperty as the backing store for StarScore.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StarScoreProperty =
            DependencyProperty.Register("StarScore", typeof(double), typeof(StarLeverUserControl), 
            new FrameworkPropertyMetadata(0.0d, SetStarScoreAfter));

        /// <summary>
        /// Both brushes are static and shared by every instance, so all stars across all controls
        /// use the same two brush objects.
        /// </summary>
        static SolidColorBrush Transparent = new SolidColorBrush(Colors.Transparent);
        static SolidColorBrush Orage = new SolidColorBrush(Colors.Orange);
        #endregion
        #region 星星改变之后会自动变化，按照分数设置图片
        /// <summary>
        /// A score outside 0–5 is replaced with the clamped value, and the method returns. That
        /// write raises this callback again with the in-range value, which then sets the brushes.
        /// Example: 7.2 becomes 5, and the second pass fills all five stars.
        /// </summary>
        private static void SetStarScoreAfter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //此控件
            StarLeverUserControl userControl = d as StarLeverUserControl;
            //得到指定分数
            double dbstar= userControl.StarScore;
            //当分数大于5时，分数等于5
            if (dbstar > 5.0d)
            {
                userControl.StarScore = 5.0d;
                return;
            }
            //当分数小于0时，分数为0
            if (dbstar <0.0d)
            {
                userControl.StarScore = 0.0d;
                return;
            }
            // Star n is filled only when the score minus (n-1) is at least 1, so only whole points
            // count. Example: 3.7 fills stars 1–3 and leaves 4 and 5 transparent.
            userControl.StarBrush1 = GetBrush(dbstar);
            userControl.StarBrush2 = GetBrush(dbstar-1);
            userControl.StarBrush3 = GetBrush(dbstar - 2);
            userControl.StarBrush4 = GetBrush(dbstar - 3);
            userControl.StarBrush5 = GetBrush(dbstar - 4);
        }

        /// <summary>
        /// 通过分数得到图片
        /// </summary>
        /// <param name="dbstar"></param>
        /// <returns></returns>
        private static Brush GetBrush(double dbstar)
        {
            //如果数据大于1，为星星
            if (dbstar >=1.0d)
            {
                return Orage;
            }
            return Transparent;
        }
        #endregion



    }
}
