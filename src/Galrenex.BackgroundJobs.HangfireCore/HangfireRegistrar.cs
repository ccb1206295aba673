/*
 * Wires Hangfire into a service collection with SQL Server or in-memory storage, registers the
 * task manager as a singleton, and exposes the dashboard. RegisterTask records task types in a
 * process-wide static list. RegisterConfiguredRecurringJobs turns that list into recurring jobs
 * once the container is built, so every RegisterTask call must come before it. Both storage
 * methods use the same serializer, logging and server settings and differ only in storage.
 */
using Hangfire;
using Hangfire.Dashboard;
using Hangfire.MemoryStorage;
using Hangfire.SqlServer;
using Galrenex.BackgroundJobs.HangfireCore.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Galrenex.BackgroundJobs.HangfireCore
{
    public static class HangfireRegistrar
    {
        // 已注册的任务列表
        private static readonly List<HangfireTaskOptions> _taskRegistrations = new List<HangfireTaskOptions>();

        // 使用SqlServer存储
        public static IServiceCollection AddGalrenexHangfireSqlServer(this IServiceCollection services, string conn)
        {
            services.AddHangfire(configuration =>
            {
                configuration.UseSimpleAssemblyNameTypeSerializer();
                configuration.UseColouredConsoleLogProvider();
                configuration.UseRecommendedSerializerSettings();
                configuration.UseSqlServerStorage(conn, new SqlServerStorageOptions
                {
                    CommandBatchMaxTimeout = TimeSpan.FromMinutes(5),
                    SlidingInvisibilityTimeout = TimeSpan.FromMinutes(5),
                    QueuePollInterval = TimeSpan.Zero,
                    UseRecommendedIsolationLevel = true,
                    DisableGlobalLocks = true,
                    PrepareSchemaIfNecessary = true
                });
            });

            services.AddHangfireServer(options =>
            {
                // Worker count scales with cores: for example, 4 cores give 20 workers. Scheduled
                // jobs are checked every 15 seconds.
                options.WorkerCount = Environment.ProcessorCount * 5;
                options.ServerName = Environment.MachineName;
                options.SchedulePollingInterval = TimeSpan.FromSeconds(15);
            });

            services.AddSingleton<IHangfireTaskManager, HangfireTaskManager>();
            return services;
        }

        // 使用内存存储
        public static IServiceCollection AddGalrenexHangfireCache(this IServiceCollection services)
        {
            services.AddHangfire(configuration =>
            {
                configuration.UseSimpleAssemblyNameTypeSerializer();
                configuration.UseColouredConsoleLogProvider();
                configuration.UseRecommendedSerializerSettings();
                // Memory storage keeps jobs only for the process lifetime, so recurring jobs have
                // to be registered again after each restart.
                configuration.UseMemoryStorage();
            });

            services.AddHangfireServer(options =>
            {
                options.WorkerCount = Environment.ProcessorCount * 5;
                options.ServerName = Environment.MachineName;
                options.SchedulePollingInterval = TimeSpan.FromSeconds(15);
            });

            services.AddSingleton<IHangfireTaskManager, HangfireTaskManager>();
            return services;
        }

        // 注册任务类型
        public static void RegisterTask<T>(this IServiceCollection services, string? cronExpression = null) where T : class
        {
            // Either interface is accepted. A type implementing both is registered once and later
            // treated as a sync task. The scoped lifetime gives each execution scope its own
            // instance.
            if (typeof(ISyncHangfireTask).IsAssignableFrom(typeof(T)))
            {
                services.AddScoped(typeof(T));
            }
            else if (typeof(IAsyncHangfireTask).IsAssignableFrom(typeof(T)))
            {
                services.AddScoped(typeof(T));
            }
            else
            {
                // Throwing here keeps any non-task type out of the static list.
                throw new ArgumentException($"类型 {typeof(T)} 必须实现 ISyncHangfireTask 或 IAsyncHangfireTask");
            }

            // Queue and job id are left empty so the task manager derives them. A null cron makes
            // it read the task's own CronExpression.
            _taskRegistrations.Add(new HangfireTaskOptions(typeof(T), cronExpression, "", ""));
        }

        // 将已注册的任务添加为周期任务
        public static void RegisterConfiguredRecurringJobs(this IServiceProvider serviceProvider)
        {
            // One of the Add methods must have run first, otherwise GetRequiredService throws.
            var taskManager = serviceProvider.GetRequiredService<IHangfireTaskManager>();
            foreach (var registration in _taskRegistrations)
            {
                // These checks mirror those in RegisterTask, so every recorded type matches one
                // branch.
                if (registration.TaskType.IsAssignableTo(typeof(ISyncHangfireTask)))
                {
                    taskManager.RegisterRecurringSyncJob(registration.TaskType, registration.QueueName, registration.JobId, registration.CronExpression);
                }
                else if (registration.TaskType.IsAssignableTo(typeof(IAsyncHangfireTask)))
                {
                    taskManager.RegisterRecurringAsyncJob(registration.TaskType, registration.QueueName, registration.JobId, registration.CronExpression);
                }
            }
        }

        // 启用任务控制面板
        public static IApplicationBuilder UseGalrenexHangfireDashboard(this IApplicationBuilder app)
        {
            // Mounted at /hangfire with BasicAuthFilter as its sole authorization filter.
            app.UseHangfireDashboard("/hangfire", new DashboardOptions
            {
                Authorization = new[] { new BasicAuthFilter() }
            }, null);
            return app;
        }

        /// <summary>
        /// Delegates each check to Hangfire's LocalRequestsOnlyAuthorizationFilter, creating a new
        /// one per call.
        /// </summary>
        public class BasicAuthFilter : IDashboardAuthorizationFilter
        {
            // 仅允许本机请求访问任务控制面板
            public bool Authorize(DashboardContext context)
            {
                return new LocalRequestsOnlyAuthorizationFilter().Authorize(context);
            }
        }
    }
}
