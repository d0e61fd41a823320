/*
 * Four states, NoStart, Runing, Complete and Haved, for a task's start status.
 */
namespace CodeGeneration.ViewModels.Yun
{
    public enum StartStus
    {
        NoStart,
        Runing,
        Complete,
        Haved
    }
}
