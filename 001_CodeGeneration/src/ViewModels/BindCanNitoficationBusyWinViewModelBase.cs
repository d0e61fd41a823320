namespace CodeGeneration.ViewModels
{
    public class BindCanNitoficationBusyWinViewModelBase : BindBusyWinViewModel
    {
    }
}
