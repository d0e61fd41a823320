/*
 * A combo box whose items carry tick marks: picking an item in cbBox toggles its tick and writes
 * the ticked names, joined with " + ", into Text, while writing Text or ItemsourceText from
 * outside ticks exactly the items named there. Text and ItemsourceText mirror each other through
 * their change callbacks. The IsSetCheck flag tells the ItemsourceText callback that a change came
 * from the control's own pick, so it does not re-tick the list. CheckItem is the item type, a name
 * plus a tick that both raise change notification, and can be built from a list of strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LYPUtils.Common;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// CheckComboBox.xaml 的交互逻辑
    /// </summary>
    public partial class CheckComboBox : UserControl
    {
        /// <summary>
        /// MyItemsSource has no change callback; its list is only read when ticking or joining
        /// names, so replacing it does not re-apply the current text.
        /// </summary>
        public static readonly DependencyProperty MyItemsSourceProperty = DependencyProperty.Register(nameof(MyItemsSource), typeof(ObservableCollection<CheckItem>), typeof(CheckComboBox));
        public static readonly DependencyProperty ItemsourceTextProperty = DependencyProperty.Register(nameof(ItemsourceText), typeof(string), typeof(CheckComboBox), new PropertyMetadata(null, SetItemsourceTextCallback));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(CheckComboBox), new PropertyMetadata(null, SetTextCallback));

        #region 属性
        public ObservableCollection<CheckItem> MyItemsSource
        {
            get
            {
                return (ObservableCollection<CheckItem>)GetValue(MyItemsSourceProperty);
            }
            set
            {
                SetValue(MyItemsSourceProperty, value);
            }
        }

        public string ItemsourceText
        {
            get
            {
                return (string)GetValue(ItemsourceTextProperty);
            }
            set
            {
                SetValue(ItemsourceTextProperty, value);
            }
        }
        /// <summary>
        /// 是否在设置选择
        /// </summary>
        private bool IsSetCheck;
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                // Compares with ItemsourceText rather than Text; each callback copies its value
                // into the other, so the two normally hold the same string.
                if (ItemsourceText != value)
                {
                    ItemsourceText = value;
                    SetValue(TextProperty, value);
                }
            }
        }
        #endregion

        #region 方法

        public CheckComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清空选择
        /// </summary>
        public void ClearSelect()
        {
            cbBox.SelectedItem = null;
        }
        #endregion

        #region 事件
        private static void SetItemsourceTextCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CheckComboBox checkComboBox = d as CheckComboBox;
            // CbBox_SelectionChanged and UserControl_Checked raise this flag just before the text
            // changes, so a self-made change passes once without re-ticking; clearing it lets the
            // next outside change be applied.
            if (checkComboBox.IsSetCheck)
            {
                checkComboBox.IsSetCheck = false;
                return;
            }
            // A null text leaves every tick as it is and is not copied into Text.
            if (e.NewValue == null)
            {
                return;
            }
            // The value holds the ticked names joined with " + ", as CbBox_SelectionChanged writes
            // it; an item is ticked exactly when its Name is one of them.
            string[] names = ((string)e.NewValue).Split(new[] { " + " }, StringSplitOptions.None);
            // A missing item list counts as empty, so only Text gets updated; e.g. "A + C" over
            // items A, B, C ticks A and C and unticks B.
            List<CheckItem> checkItems = (checkComboBox.MyItemsSource ?? new ObservableCollection<CheckItem>()).ToList();
            foreach (CheckItem item in checkItems)
            {
                item.IsChecked = names.Contains(item.Name);
            }
            // Ticking here raises CheckBox.Checked, which is no user's tick.
            checkComboBox.IsSetCheck = false;
            // This fires SetTextCallback, which writes the same value back to ItemsourceText; an
            // unchanged dependency property value raises no callback, so the pair does not loop.
            checkComboBox.SetValue(TextProperty, e.NewValue);
        }
        private static void SetTextCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            CheckComboBox checkComboBox = d as CheckComboBox;
            // Every Text change, including one from a binding, flows into ItemsourceText and so
            // through the ticking above unless IsSetCheck is raised.
            checkComboBox.ItemsourceText = (string)e.NewValue;
        }

        private void UserControl_Checked(object sender, RoutedEventArgs e)
        {
            IsSetCheck = true;
        }

        private void CbBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbBox.SelectedItem is CheckItem item)
            {
                // Clearing the selection right away lets the same item be picked again to toggle
                // it back; the SelectionChanged raised by that clear finds no CheckItem and does
                // nothing.
                item.IsChecked = !item.IsChecked;
                cbBox.SelectedItem = null;
                // Names follow list order, so ticking B then A over items A, B still gives "A +
                // B"; with none ticked the text is empty.
                string[] strs = MyItemsSource.Where(p => p.IsChecked == true).Select(p => p.Name).ToArray();
                // Marks the coming Text change as self-made so the ItemsourceText callback skips
                // re-ticking.
                IsSetCheck = true;
                SetValue(TextProperty, string.Join(" + ", strs));
            }
        }
        #endregion
    }



    /// <summary>
    /// One entry of the list: Name is shown and matched against the " + " separated text, IsChecked
    /// is the tick, and both setters raise change notification even when the value is unchanged.
    /// </summary>
    public class CheckItem : BindBase
    {
        #region 属性
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; RaisePropertyChanged(); }
        }

        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        public CheckItem(string name)
        {
            Name = name;
        }

        #region 方法
        public static ObservableCollection<CheckItem> GetCheckItems(List<string> items)
        {
            // Entries are trimmed and blank ones dropped, duplicates kept; e.g. [" a ", "", "b"]
            // gives unticked items a and b.
            string[] names = items.Select(item => item.Trim()).Where(item => !string.IsNullOrEmpty(item)).ToArray();
            return new ObservableCollection<CheckItem>(names.Select(item => new CheckItem(item)));
        }
        #endregion
    }
}
