/*
 * Holds one task registration, set once by the constructor. Empty queue and job id values make the
 * task manager fall back to its defaults.
 */
namespace Galrenex.BackgroundJobs.HangfireCore
{
    // 已注册任务的配置信息
    public class HangfireTaskOptions
    {
        public Type TaskType { get; }
        public string QueueName { get; }
        public string JobId { get; }
        public string? CronExpression { get; }

        public HangfireTaskOptions(Type taskType, string? cron, string queue, string jobId)
        {
            TaskType = taskType;
            CronExpression = cron;
            QueueName = queue;
            JobId = jobId;
        }
    }
}
