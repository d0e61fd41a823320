/*
 * Exposes the version label of the about window, built when the view loads by joining the Lang.Ver
 * text, a space and CommondHelper.LocalVer; it stays empty until then.
 */
using CodeGeneration.Properties.Langs;
using Prism.Mvvm;
using GalveLor.OLangControlLib;

namespace CodeGeneration.ViewModels.Helper
{
    class AboutWinViewModel:WindowBindBase
    {
        protected override void OnViewLoaded()
        {
            Ver = StringResource.Get(nameof(Lang.Ver))+ " " + CommondHelper.LocalVer;
        }

        string ver;

        /// <summary>
        /// 版本
        /// </summary>
        public string Ver
        {
            get { return ver; }
            set { SetProperty(ref ver, value); }
        }
    }
}
