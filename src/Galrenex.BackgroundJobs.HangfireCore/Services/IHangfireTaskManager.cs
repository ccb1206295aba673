/*
 * Contract for the task manager, resolved as a singleton: it registers recurring sync or async
 * jobs by runtime type and enqueues one-off runs by generic type.
 */
using Galrenex.BackgroundJobs.HangfireCore.Services;

namespace Galrenex.BackgroundJobs.HangfireCore.Services
{
    public interface IHangfireTaskManager
    {
        // 注册周期任务同步
        void RegisterRecurringSyncJob(Type taskType,  string queueName = "default", string? jobId = null, string? cron = "" );

        // 注册周期任务异步
        void RegisterRecurringAsyncJob(Type taskType, string queueName = "default", string? jobId = null, string? cron = "");

        // 触发一次性同步任务
        void TriggerSyncJob<T>() where T : ISyncHangfireTask;

        // 触发一次性异步任务
        void TriggerAsyncJob<T>() where T : IAsyncHangfireTask;       
    }
}
