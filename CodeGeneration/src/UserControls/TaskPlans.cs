/*
 * Runs actions on the thread pool and records each started task in one shared list, so WaitAll can
 * block until every task started so far has ended.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 后台执行的生成任务，可等待已开始的全部任务结束
    /// </summary>
    public class TaskPlans
    {
        /// <summary>
        /// The list is shared by all instances and is locked on every access, because Start may be
        /// called from several threads.
        /// </summary>
        static readonly List<Task> _Started = new List<Task>();
        readonly Action _action;

        public TaskPlans(Action action)
        {
            _action = action;
        }

        /// <summary>
        /// 在后台开始任务
        /// </summary>
        public Task Start()
        {
            var task = Task.Run(_action);
            lock (_Started)
            {
                _Started.Add(task);
            }
            return task;
        }

        /// <summary>
        /// 等待已开始的全部任务结束
        /// </summary>
        public static void WaitAll()
        {
            Task[] tasks;
            lock (_Started)
            {
                // The list is copied and cleared under the lock and the wait happens outside it,
                // so Start is not blocked; tasks started after the copy are not waited for.
                tasks = _Started.ToArray();
                _Started.Clear();
            }
            // If any task faulted, Task.WaitAll throws an AggregateException after all of them
            // have ended.
            Task.WaitAll(tasks);
        }
    }
}
