/*
 * Holds the GeneratorError list and the selected error for the error window; the caller fills
 * ObsGenerateInfos.
 */
using CodeGeneration.Servers;
using CodeGeneration.Servers.Cls;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace CodeGeneration.ViewModels
{
    class PlGeneratorErrorWinViewModel : WindowBindBase
    {
        private ObservableCollection<GeneratorError> _ObsGenerateInfos;
        private GeneratorError _SelectModel;

        /// <summary>
        /// Does nothing, so ObsGenerateInfos stays null until it is assigned.
        /// </summary>
        protected override void OnViewLoaded()
        {
        }
        public ObservableCollection<GeneratorError> ObsGenerateInfos
        {
            get
            {
                return _ObsGenerateInfos;
            }

            set
            {
                _ObsGenerateInfos = value;

            }
        }

        public GeneratorError SelectModel
        {
            get
            {
                return _SelectModel;
            }

            set
            {
                _SelectModel = value;

            }
        }
    }
}
