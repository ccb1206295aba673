/*
 * Turns task types into Hangfire jobs. The Register methods add recurring jobs and the Trigger
 * methods enqueue one-off runs. Both point Hangfire at ExecuteSyncJobWithQueue or
 * ExecuteAsyncJobWithQueue, with the task type and queue name as stored arguments. Each run
 * creates its own DI scope, resolves the task there, calls it and disposes the scope, so scoped
 * dependencies live for one execution only.
 */
using Hangfire;
using Microsoft.Extensions.DependencyInjection;

namespace Galrenex.BackgroundJobs.HangfireCore.Services
{
    public class HangfireTaskManager : IHangfireTaskManager
    {
        //注意这个地方使用IServiceScopeFactory是因为在注册任务时，服务容器还没有构建，还没有机会使用 BuildServiceProvider。
        //为了解决这个问题，使用默认的IServiceScopeFactory它用于在执行任务时动态创建服务作用域
        private readonly IServiceScopeFactory _serviceScopeFactory;
        /// <summary>
        /// Used only by the Trigger methods; _recurringJobManager is used only by the Register
        /// methods.
        /// </summary>
        private readonly IBackgroundJobClient _backgroundJobClient;
        private readonly IRecurringJobManager _recurringJobManager;

          public HangfireTaskManager(IServiceScopeFactory serviceScopeFactory, IBackgroundJobClient backgroundJobClient, IRecurringJobManager recurringJobManager)
        {
            _serviceScopeFactory = serviceScopeFactory;
            _backgroundJobClient = backgroundJobClient;
            _recurringJobManager = recurringJobManager;
        }

        // 注册周期同步任务
        public void RegisterRecurringSyncJob(Type taskType,string queueName= "default", string? jobId = null, string? cron = "")
        {
            // 如果没有传入队列名称，则使用默认值
            if (string.IsNullOrEmpty(queueName))
            {
                queueName = "default";
            }

            // 如果没有传入任务ID，则使用类型名称的全路径
            if (string.IsNullOrEmpty(jobId))
            {
                // For example, type App.Jobs.Cleanup with queue "Reports" gives the id
                // App_Jobs_Cleanup-Reports. The id keeps the queue's case, while the job argument
                // is lowercased.
                jobId = taskType.FullName.Replace('.', '_') + "-" + queueName;
            }
            // 设置定时Cron执行的时间控制器
            var recurringJobOptions = new RecurringJobOptions { TimeZone = TimeZoneInfo.Local };

            // 执行同步定时任务
            if (taskType.IsAssignableTo(typeof(ISyncHangfireTask)))
            {

                using var scope = _serviceScopeFactory.CreateScope();
                // The task is resolved here only to read its CronExpression, and it is disposed
                // with the scope when the method returns.
                var syncTask = (ISyncHangfireTask)scope.ServiceProvider.GetRequiredService(taskType);

                // 未传入Cron表达式时，使用任务自身的Cron表达式
                var cronExpression = string.IsNullOrEmpty(cron) ? syncTask.CronExpression : cron;

                // If no cron is passed and the task's CronExpression is empty, no job is added and
                // no error is raised. A type not implementing the interface is also skipped
                // silently.
                if (!string.IsNullOrEmpty(cronExpression))
                {
                    // AddOrUpdate replaces any job with the same id, so registering again is
                    // harmless. The lambda is not run now: Hangfire stores the method and its
                    // arguments. The queue is lowercased because Hangfire accepts only lowercase
                    // queue names.
                    _recurringJobManager.AddOrUpdate(
                        jobId,
                        () => ExecuteSyncJobWithQueue(taskType, queueName.ToLower()),
                        cronExpression, recurringJobOptions);
                }
            }
        }

        // 注册周期异步任务
        public void RegisterRecurringAsyncJob(Type taskType,string queueName="default", string? jobId = null, string? cron = "")
        {
            // 如果没有传入队列名称，则使用默认值
            if (string.IsNullOrEmpty(queueName))
            {
                queueName = "default";
            }

            // 如果没有传入任务ID，则使用类型名称的全路径
            if (string.IsNullOrEmpty(jobId))
            {
                jobId = taskType.FullName.Replace('.', '_') + "-" + queueName;
            }
            // 设置定时Cron执行的时间控制器
            var recurringJobOptions = new RecurringJobOptions { TimeZone = TimeZoneInfo.Local };

            // 执行异步定时任务
            if (taskType.IsAssignableTo(typeof(IAsyncHangfireTask)))
            {
                using var scope = _serviceScopeFactory.CreateScope();
                var asyncTask = (IAsyncHangfireTask)scope.ServiceProvider.GetRequiredService(taskType);

                // 未传入Cron表达式时，使用任务自身的Cron表达式
                var cronExpression = string.IsNullOrEmpty(cron) ? asyncTask.CronExpression : cron;

                // Same rule as the sync path: an empty resolved cron skips registration.
                if (!string.IsNullOrEmpty(cronExpression))
                {
                    _recurringJobManager.AddOrUpdate(
                        jobId,
                        () => ExecuteAsyncJobWithQueue(taskType, queueName.ToLower()),
                        cronExpression, recurringJobOptions);
                }
            }
        }

        // 触发一次性同步任务
        public void TriggerSyncJob<T>() where T : ISyncHangfireTask
        {
            // Runs once, as soon as a worker fetches it from the default queue, regardless of the
            // task's cron.
            _backgroundJobClient.Enqueue(() => ExecuteSyncJobWithQueue(typeof(T), "default"));
        }

        // 触发一次性异步任务
        public void TriggerAsyncJob<T>() where T : IAsyncHangfireTask
        {
            _backgroundJobClient.Enqueue(() => ExecuteAsyncJobWithQueue(typeof(T), "default"));
        }


        // 带队列名,Queue（“{1}”）表示获取输入的第二个值作为队列（就是第二个queuename的值）
        [Queue("{1}")]
        public void ExecuteSyncJobWithQueue(Type taskType, string queueName)
        {
            using var scope = _serviceScopeFactory.CreateScope();
            // Throws if the type was not registered, so Hangfire marks the job failed.
            var task = (ISyncHangfireTask)scope.ServiceProvider.GetRequiredService(taskType);
            task.Execute();
        }

        // 带队列名,Queue（“{1}”）表示获取输入的第二个值作为队列（就是第二个queuename的值）
        [Queue("{1}")]
        public async Task ExecuteAsyncJobWithQueue(Type taskType, string queueName)
        {
            // The scope is disposed in finally only after the awaited task completes, even if
            // resolution or execution throws.
            var scope = _serviceScopeFactory.CreateScope();
            try
            {                  
                var task = (IAsyncHangfireTask)scope.ServiceProvider.GetRequiredService(taskType);
               await task.ExecuteAsync();
            }
            finally
            {
                scope?.Dispose();
            }
        }
    }
}
