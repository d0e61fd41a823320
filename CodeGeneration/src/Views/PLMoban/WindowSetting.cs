/*
 * Saves and restores a window's position and size as JSON in the local settings store, one record
 * per window type keyed by the type's full name. Restore places the window manually, and a window
 * that was never saved keeps its default placement.
 */
using System.Windows;
using Newtonsoft.Json;
using SaveData.BLL;
using SaveData.Model;

namespace CodeGeneration.Views.PLMoban
{
    /// <summary>
    /// 窗体的位置和大小，保存在本地数据库
    /// </summary>
    public static class WindowSetting
    {
        /// <summary>
        /// 保存窗体的位置和大小
        /// </summary>
        public static void Save(Window window)
        {
            // RestoreBounds keeps the normal size while the window is maximized or minimized. It
            // is empty before the window is shown, and the current position is used then.
            var bounds = window.RestoreBounds.IsEmpty ? new Rect(window.Left, window.Top, window.Width, window.Height) : window.RestoreBounds;
            new DicsBLL().dal.UpdateOrAddBySaveName(new DicsModel { SaveName = SaveName(window), SaveContent = JsonConvert.SerializeObject(bounds) });
        }

        /// <summary>
        /// 恢复保存的位置和大小
        /// </summary>
        public static void Restore(Window window)
        {
            var saved = new DicsBLL().GetModel(SaveName(window));
            if (saved == null)
            {
                return;
            }
            var bounds = JsonConvert.DeserializeObject<Rect>(saved.SaveContent);
            // Without a manual start location, WPF ignores Left and Top when the window opens.
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = bounds.Left;
            window.Top = bounds.Top;
            window.Width = bounds.Width;
            window.Height = bounds.Height;
        }

        static string SaveName(Window window)
        {
            return "WindowSetting|" + window.GetType().FullName;
        }
    }
}
