/*
 * View model for a dialog that lists AdapterInfo connections with an output flag and an output
 * file path. Select All and Select None set or clear IsOutPut on every listed item. Browse fills
 * OutPath from a save dialog. Confirm sets a true dialog result and closes the window. Each
 * command is created on first read and cached.
 */
using DbModels;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Collections.ObjectModel;

namespace CodeGeneration.ViewModels
{
    class OutConnectionWinViewModel : WindowBindBase
    {
        /// <summary>
        /// When the view loads, the window is set back to normal size and centred on the screen.
        /// </summary>
        protected override void OnViewLoaded()
        {
            WindowState = WindowState.Normal; WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        /// <summary>
        /// This must be set before Select All or Select None runs, because ToList on a null
        /// collection throws.
        /// </summary>
        public ObservableCollection<AdapterInfo> ObsCons
        {
            get { return obsCons; }
            set { obsCons = value; RaisePropertyChanged(); }
        }
        private ObservableCollection<AdapterInfo> obsCons;

        public string OutPath
        {
            get { return _OutPath; }
            set { _OutPath = value; RaisePropertyChanged(); }
        }

        private string _OutPath;



        public DelegateCommand CmdSelectAll
        {
            // The command is built on the first get, and every later get returns the same
            // instance.
            get { return _CmdSelectAll = _CmdSelectAll ?? new DelegateCommand(ExecuteCmdSelectAll); }

        }

        void ExecuteCmdSelectAll()
        {
            // Only each item's flag changes. The collection itself is not altered.
            ObsCons.ToList().ForEach(item => item.IsOutPut = true);
        }

        DelegateCommand _CmdSelectAll;

        public DelegateCommand CmdSelectNone
        {
            get { return _CmdSelectNone = _CmdSelectNone ?? new DelegateCommand(ExecuteCmdSelectNone); }

        }

        void ExecuteCmdSelectNone()
        {
            ObsCons.ToList().ForEach(item => item.IsOutPut = false);
        }

        DelegateCommand _CmdSelectNone;
        public DelegateCommand CmdBrowseDir
        {
            get { return _CmdBrowseDir = _CmdBrowseDir ?? new DelegateCommand(ExecuteCmdBrowseDir); }
        }

        void ExecuteCmdBrowseDir()
        {
            // The chosen file path, new or existing, becomes the output path.
            var fileDialog = new SaveFileDialog() { Filter = "Connect File|*.json;*.txt", DefaultExt = ".json" };
            // ShowDialog returns a bool?. GetValueOrDefault treats both cancel and null as no
            // choice, so OutPath stays unchanged in those cases.
            if (fileDialog.ShowDialog().GetValueOrDefault())
            {
                this.OutPath = fileDialog.FileName;
            }
        }

        DelegateCommand _CmdBrowseDir;

        public DelegateCommand CmdConfirm
        {
            get { return _CmdConfirm = _CmdConfirm ?? new DelegateCommand(ExecuteCmdConfirm, CanExecuteCmdConfirm); }
        }

        void ExecuteCmdConfirm()
        {
            // The true result is set before Close so it is already in place when the window shuts.
            DialogResult = true;
            Close();

        }

        /// <summary>
        /// This always returns true, so Confirm is enabled even with an empty OutPath or no item
        /// selected.
        /// </summary>
        private bool CanExecuteCmdConfirm()
        {
            return true;
        }
        DelegateCommand _CmdConfirm;
    }
}
