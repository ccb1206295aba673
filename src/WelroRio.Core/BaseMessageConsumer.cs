/*
 * Runs a RabbitMQ consumer as a hosted background service. Subclasses supply the exchange, queue
 * and routing key and implement HandleMessageAsync; this base declares the exchange, a durable
 * quorum queue and its binding, then starts consuming. The connection and channel live in two
 * fields shared by every step, and EnsureChannel rebuilds both whenever either is closed. A
 * message is acked once the handler succeeds. On failure it is requeued after a delay, or rejected
 * without requeue once the broker's delivery count reaches the configured maximum.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WelroRio.Core
{
    /// <summary>
    /// 基础消息消费服务，所有的消息消费持续化类都要继承该类型
    /// 
    /// </summary>
    /// <typeparam name="T">泛型</typeparam>
    public abstract class BaseMessageConsumer<T> : BackgroundService
    {
        protected readonly string _exchange;

        protected readonly string _queueName;

        protected readonly string _routingKey;

        protected readonly string _exchangeType;

        protected readonly bool _enableDelay;

        protected readonly ILogger _logger;

        protected readonly IOptions<RabbitMQAppSettings> _options;

        /// <summary>
        /// Prefetch count applied per consumer in CreateQueue; it is read from MqQos in the
        /// settings.
        /// </summary>
        protected readonly ushort _MqQos;

        /// <summary>
        /// _connection and _channel are replaced under _lock by EnsureChannel, and read without the
        /// lock by IsActive and Dispose.
        /// </summary>
        private IConnection _connection;

        private IModel _channel;

        private readonly object _lock = new object();

        /// <summary>
        /// Connects eagerly, so an unreachable broker makes construction throw before the host
        /// starts the service. The exchange type is fixed to direct.
        /// </summary>
        protected BaseMessageConsumer(string exchange, string queueName, string routingKey, ILogger logger, IOptions<RabbitMQAppSettings> options, bool enableDelay = false, ushort qos = 10)
        {
            _exchange = exchange;
            _queueName = queueName;
            _routingKey = routingKey;
            _enableDelay = enableDelay;
            _exchangeType = "direct";
            _logger = logger;
            _options = options;
            _MqQos = options.Value.MqQos;

            _connection = CreateConnection();
            _channel = EnsureChannel();
            Console.WriteLine("消费者"+ this.GetType().Name+"连接已创建");
        }
        /// <summary>
        /// ConsumeMessageAsync only registers the consumer and then returns, so this method
        /// finishes at once while deliveries keep arriving on the channel's dispatcher.
        /// </summary>
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            if (stoppingToken.IsCancellationRequested)
            {
                return;
                
            }
            try
            {
                // The exchange is declared before the queue because QueueBind in CreateQueue needs
                // the exchange to exist.
                EnsureChannel();
                CreateExchange();
                CreateQueue();
                await ConsumeMessageAsync((message) => HandleMessageAsync(message));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "消费者" + this.GetType().Name + "启动时发生错误");
                Dispose();
                await base.StartAsync(stoppingToken);
            }
           
        }
        protected abstract Task HandleMessageAsync(string message);

        /// <summary>
        /// Subscribes with autoAck false, so each message stays unacknowledged until the handler's
        /// task completes without throwing.
        /// </summary>
        private Task ConsumeMessageAsync(Func<string, Task> messageHandle)
        {
            if (messageHandle == null)
            {
                throw new ArgumentNullException(nameof(messageHandle));
            }
            var consumeChannel = EnsureChannel();
            var consumer = new EventingBasicConsumer(consumeChannel);
            // The async lambda is attached to an event and is not awaited by the dispatcher.
            // Several messages can therefore be handled at once, bounded by the prefetch set in
            // CreateQueue.
            consumer.Received += async (model, ea) =>
            {
                var body = ea.Body.ToArray();
                // The body is decoded as UTF-8 whatever content type the message declares.
                var message = Encoding.UTF8.GetString(body);

                try
                {
                    await messageHandle(message);
                    // Acks only this delivery tag (multiple false). A throw from the handler skips
                    // this line and goes to the retry policy.
                    consumeChannel.BasicAck(ea.DeliveryTag, false);
                }
                catch (Exception ex)
                {
                    /*消费过程中出错重试*/
                    try
                    {
                        // The consuming channel is passed on because a delivery tag is valid only
                        // on the channel that received it.
                        await CustomizeRetryPolicy(ea, consumeChannel, ex);
                    }
                    catch (Exception closed) when (closed is AlreadyClosedException or ObjectDisposedException)
                    {
                        // 信道已关闭：未确认的消息由 RabbitMQ 重新投递
                    }
                }

            };
            consumeChannel.BasicConsume(_queueName, false, consumer);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The client's automatic recovery retries the network every 10 seconds. EnsureChannel is a
        /// separate path that builds fresh objects when the fields report closed.
        /// </summary>
        private IConnection CreateConnection()
            => new ConnectionFactory
            {
                HostName = _options.Value.Hostname,
                UserName = _options.Value.Username,
                Password = _options.Value.Password,
                VirtualHost = _options.Value.VirtualHost,
                AutomaticRecoveryEnabled = true,
                NetworkRecoveryInterval = TimeSpan.FromSeconds(10)
            }.CreateConnection();

        private void CreateExchange()
        {

            if (_enableDelay)
            {
                var dict = new Dictionary<string, object>()
                {
                    { "x-delayed-type" , _exchangeType}
                };

                // The durable exchange has type x-delayed-message, and x-delayed-type makes it
                // route like a direct exchange.
                EnsureChannel().ExchangeDeclare(_exchange, "x-delayed-message", true, false, dict);
            }
            else
            {
                EnsureChannel().ExchangeDeclare(_exchange, _exchangeType, true);
            }
        }

        private void CreateQueue()
        {
            // quorum 队列：重试次数取自 Broker 设置的 x-delivery-count
            EnsureChannel().QueueDeclare(_queueName, true, false, false, new Dictionary<string, object> { { "x-queue-type", "quorum" } });
            // Each EnsureChannel call may hand back a new channel if a reconnect happened in
            // between.
            EnsureChannel().QueueBind(_queueName, _exchange, _routingKey);

            // With global false the prefetch limit applies per consumer. It must be set before
            // BasicConsume to cover that consumer, which the call order in ExecuteAsync ensures.
            EnsureChannel().BasicQos(0, _MqQos, false);
        }

        private IModel EnsureChannel()
        {
            lock (_lock)
            {
               
                // Either object being closed or null forces a full rebuild of both, so the
                // connection is never reused with a new channel.
                if (_connection?.IsOpen != true || _channel?.IsOpen != true)
                {
                    _connection?.Dispose();
                    _channel?.Dispose();

                    _connection = CreateConnection();
                    _channel = _connection.CreateModel();
                }
            }
            // The channel is returned after the lock is released, so another thread may replace it
            // right after.
            return _channel;
        }
        //检查信道链接是否激活
        public bool IsActive() => (_connection?.IsOpen ?? false) && (_channel?.IsOpen ?? false) && !(_channel?.IsClosed ?? true);

        /// <summary>
        /// The channel is disposed before the connection that owns it.
        /// </summary>
        public override void Dispose()
        {
            _channel?.Dispose();
            _connection?.Dispose();
            base.Dispose();
        }
        /// <summary>
        /// Returns 1 when headers are missing, the key is absent, or the value is neither int nor
        /// long. A delivery without the header therefore counts as 1.
        /// </summary>
        private int GetDeliveryCount(IDictionary<string, object> Headers, string key)
        {
            if (Headers == null || !Headers.ContainsKey(key))
            {
                return 1;
            }

            if (Headers[key] is int or long)
            {
                return Convert.ToInt32(Headers[key]);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Example with RetryMaxCount 3: a count of 2 waits RetryIntevalMilliSecond and then
        /// requeues, while a count of 3 rejects without requeue. If RetryMaxCount is 1 or less, the
        /// first failure is rejected outright.
        /// </summary>
        private async Task CustomizeRetryPolicy(BasicDeliverEventArgs ea,
    IModel channel, Exception ex)
        {
            int retryMaxCount = _options.Value.RetryMaxCount;
            int retryIntevalMilliSecond = _options.Value.RetryIntevalMilliSecond;

            int currentRetryCount = GetDeliveryCount(ea.BasicProperties.Headers, "x-delivery-count");

            if (currentRetryCount >= retryMaxCount)
            {
                channel.BasicReject(ea.DeliveryTag, false);
                _logger.LogError($"消息唯一标识【{ea.DeliveryTag}】-- 超过最大重试次数【{retryMaxCount}】，不再继续重试");
                await Task.CompletedTask;
            }
            else
            {
                // The wait happens inside the Received handler, so the delivery stays unacked and
                // uses a prefetch slot for the whole interval. Requeue true then lets the broker
                // redeliver it with a higher x-delivery-count.
                await Task.Delay(retryIntevalMilliSecond).ContinueWith(_ => {
                    channel.BasicReject(ea.DeliveryTag, true);
                });
            }
        }
    }
}
