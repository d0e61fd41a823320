namespace CodeGeneration.UserControls
{
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;

    /// <summary>
    /// StarShowAndCanCheck.xaml 的交互逻辑
    /// </summary>
    public partial class StarShowAndCanCheck : UserControl
    {
        public StarShowAndCanCheck()
        {
            InitializeComponent();
        }

        #region 默认值
        #region 绑定星级
        // Using a DependencyProperty as the backing store for CheckStar.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CheckStarProperty =
            DependencyProperty.Register("CheckStar", typeof(int), typeof(StarShowAndCanCheck), new PropertyMetadata(0));

        /// <summary>
        /// 选择的星级
        /// </summary>
        public int CheckStar
        {
            // 0 is the default, before any radio button has been checked.
            get { return (int)GetValue(CheckStarProperty); }
            set { SetValue(CheckStarProperty, value); }
        }
        #endregion
        #region 绑定显示还是操作
        // Using a DependencyProperty as the backing store for IsCanCheck.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsCanCheckProperty =
            DependencyProperty.Register("IsCanCheck", typeof(bool), typeof(StarShowAndCanCheck), new PropertyMetadata(false,callback));
        /// <summary>
        /// 是否显示选择星星的控件
        /// </summary>
        public bool IsCanCheck
        {
            // True shows the five radio buttons; false hides them and shows CheckStar as plain
            // text instead.
            get { return (bool)GetValue(IsCanCheckProperty); }
            set { SetValue(IsCanCheckProperty, value); }
        }

        static void callback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StarShowAndCanCheck m=d as StarShowAndCanCheck;
        }
        #endregion
        #endregion
        #region 被选中   设置选中星级
        void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var radioButton=sender as RadioButton;
            if (radioButton!=null)
            {
                // Each button's access key holds its own digit "1"–"5", so CheckStar becomes 1–5.
                // A button whose access key is not an integer string makes Convert.ToInt32 throw.
                this.CheckStar =Convert.ToInt32(AutomationProperties.GetAccessKey(radioButton));
            }
            
        }
        #endregion
    }
}
