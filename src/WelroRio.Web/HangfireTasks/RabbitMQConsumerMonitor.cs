/*
 * Finds the application's hosted services that are BaseMessageConsumer<string> instances and
 * restarts any whose connection reports as inactive. StartMonitor resolves IHost through a new
 * scope, asks CheckConnectionStatus about each consumer, and calls RestartConsumer for inactive
 * ones. RestartConsumer logs a failure and rethrows it, and the loop then swallows it so the
 * remaining consumers are still checked. Any other exception ends the whole pass and is logged.
 */
using Hangfire;
using WelroRio.Core;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WelroRio.Web.HangfireTasks
{
    public class RabbitMQConsumerMonitor
    {
        private readonly IServiceProvider _iServiceProvider;
        private readonly ILogger<RabbitMQConsumerMonitor> _logger;
        public RabbitMQConsumerMonitor(IServiceProvider iserviceProvider, ILogger<RabbitMQConsumerMonitor> logger)
        {
            _iServiceProvider = iserviceProvider;
            _logger = logger;
        }

        /// <summary>
        /// With zero attempts, Hangfire does not re-queue a failed run, so the next check waits for
        /// the schedule.
        /// </summary>
        [AutomaticRetry(Attempts = 0)]
        public async Task StartMonitor()
        {
            try
            {
                string consumerName = string.Empty;
                using (var scope = _iServiceProvider.CreateScope())
                {
                    // Services are taken from the host's own provider rather than the scope, so
                    // the consumers found are the hosted-service instances registered with the
                    // host.
                    var host = scope.ServiceProvider.GetRequiredService<IHost>();
                    // OfType also drops consumers with another message type, so only string
                    // consumers are monitored.
                    var consumers = host.Services.GetServices<IHostedService>().OfType<BaseMessageConsumer<string>>();

                    foreach (var consumer in consumers)
                    {
                        if (consumer != null)
                        {
                            consumerName = consumer.GetType().Name;
                            // 检查连接是否有效，如果已断开则重启消费者
                            bool isConnected = await CheckConnectionStatus(consumer);
                            if (!isConnected)
                            {
                                Console.WriteLine($"{DateTime.Now} 消费者 {consumerName} 连接已断开，正在重新连接...");
                                _logger.LogWarning("消费者 " + consumerName + " 连接已断开，正在重新连接...");
                                // 重新启动消费者，失败已记录，继续检查其余消费者
                                try
                                {
                                    await RestartConsumer(consumer);
                                }
                                catch (Exception)
                                {
                                    // Skipping ahead here keeps the "reconnected" lines from being
                                    // logged after a failed restart.
                                    continue;
                                }
                                Console.WriteLine($"{DateTime.Now} 消费者 {consumerName} 已重新连接");
                                _logger.LogWarning("消费者 " + consumerName + " 已重新连接");
                            }
                            else
                            {
                                // 记录正常连接的信息
                                _logger.LogInformation("消费者 " + consumerName + " 连接正常");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when resolving or enumerating the services throws, and any consumers not
                // yet checked in this pass are skipped.
                _logger.LogError(ex, $"监控消费者时发生错误");
            }
        }

        /// <summary>
        /// 检查消费者连接状态
        /// </summary>
        /// <param name="consumer">消费者实例</param>
        /// <returns>连接是否有效的布尔值</returns>
        private async Task<bool> CheckConnectionStatus(BaseMessageConsumer<string> consumer)
        {
            try
            {
                // 使用IsActive方法检查连接状态
                // 根据实际消费者类型调用相应的IsActive方法
                return await Task.FromResult(consumer.IsActive());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "检查消费者连接状态时发生错误");
                // Treating an exception from IsActive as disconnected means such a consumer gets a
                // restart attempt.
                return false;
            }
        }

        /// <summary>
        /// 重启消费者
        /// </summary>
        /// <param name="consumer">消费者实例</param>
        private async Task RestartConsumer(BaseMessageConsumer<string> consumer)
        {
            try
            {
                // 先停止消费者
                await consumer.StopAsync(System.Threading.CancellationToken.None);
                // 等待一段时间确保连接完全关闭
                await Task.Delay(1000);
                // 重新启动消费者
                await consumer.StartAsync(System.Threading.CancellationToken.None);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "重启消费者失败");
                // Rethrowing lets StartMonitor tell a failed restart from a successful one.
                throw;
            }
        }
    }
}
