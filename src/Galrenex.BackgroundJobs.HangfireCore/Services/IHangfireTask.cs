namespace Galrenex.BackgroundJobs.HangfireCore.Services
{
    // 同步任务接口（必须实现）
    public interface ISyncHangfireTask
    {
        // 表示同步任务 一定带定时执行表达式     
        string CronExpression { get; }
        /// <summary>
        /// Takes no arguments, so any input must come from the implementing instance.
        /// </summary>
        void Execute(); // 任务入口方法
    }

    // 异步任务接口（必须实现）
    public interface IAsyncHangfireTask
    {
        // 表示异步任务 一定带定时执行表达式
        string CronExpression { get; }
        Task ExecuteAsync(); // 任务入口方法
    }
}
