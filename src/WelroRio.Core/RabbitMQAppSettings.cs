namespace WelroRio.Core;


/// <summary>
/// Bound through IOptions and injected into every consumer.
/// </summary>
public sealed class RabbitMQAppSettings
{
    /// <summary>
    /// Defaults to 1 when configuration omits it. A ushort limits the value to 0–65535.
    /// </summary>
    public ushort MqQos { get; set; } = 1;

    public int ThreadQty { get; set; } = 1;

    /// <summary>
    /// 应用标识
    /// </summary>
    public string ApplicationId { get; set; }
    /*api结果回写接口地址*/
    public string logUrl { get; set; }
    /*API instance ID*/
    public string appKey { get; set; }
    /*api appSecret*/
    public string appSecret { get; set; }
    /*API供应链上下文地址*/
    public string baseUrl { get; set; }
    /*1600客户编码*/
    public string customerCode { get; set; }

    /// <summary>
    ///  Cron表达式，用于每日物流状态拉取任务。
    /// </summary>
    public string CronExpression { get; set; }

    public string SynotiaBaseUrl { get; set; }

    public string FinanceBaseUrl { get; set; }

    /// <summary>
    /// 最大并发 批次调用HTTP任务风险<P>
    /// </summary>
    public int MaxConcurrency { get; set; }

    /// <summary>
    /// 批次调用HTTP任务最小请求间隔（毫秒）
    /// </summary>
    public long MinRequestIntervalMs { get; set; }

    /// <summary>
    /// 最大试重次数 通用重试<P>
    /// </summary>
    public int RetryMaxCount { get; set; }
    /// <summary>
    /// 重试相隔时间  通用重试<P>
    /// </summary>
    public int RetryIntevalMilliSecond { get; set; }

    /// <summary>
    /// RabbitMq集群结尾
    /// </summary>
    public string RabbitMQDefaultBatch { get; set; }

    
    /// <summary>
    /// The connection values have no defaults and stay null unless configured.
    /// </summary>
    public string Hostname { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public string VirtualHost { get; set; }
    

}
