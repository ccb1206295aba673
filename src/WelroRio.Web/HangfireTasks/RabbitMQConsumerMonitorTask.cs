/*
 * Wraps the monitor as an IAsyncHangfireTask so it runs on a schedule. The cron expression comes
 * from RabbitMQAppSettings, read once when the task is built, and each execution runs a single
 * monitoring pass.
 */
using WelroRio.Core;
using Galrenex.BackgroundJobs.HangfireCore.Services;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace WelroRio.Web.HangfireTasks
{
    public class RabbitMQConsumerMonitorTask : IAsyncHangfireTask
    {
        private readonly RabbitMQConsumerMonitor _rabbitMQConsumerMonitor;
        private readonly RabbitMQAppSettings _options;

        public RabbitMQConsumerMonitorTask(RabbitMQConsumerMonitor rabbitMQConsumerMonitor,IOptions<RabbitMQAppSettings> options)
        {
            _rabbitMQConsumerMonitor = rabbitMQConsumerMonitor;
            _options = options.Value;
        }

        public string CronExpression => _options.CronExpression;

        public async Task ExecuteAsync()
        {
            await _rabbitMQConsumerMonitor.StartMonitor();
        }
    }
}
