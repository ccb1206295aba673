using System.Net.Http;
using System.Threading.Tasks;
using System;
using Newtonsoft.Json;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// Base for the outbound senders. Both overloads are virtual, so a subclass overrides only the
    /// one it supports, and the other keeps returning default.
    /// </summary>
    public abstract class AbstractMessageApi<TResponse>
    {
        /// <summary>
        /// 请求类型
        /// </summary>
        public enum ApiType
        {
            /// <summary>
            /// 末端包裹
            /// </summary>
            末端包裹 = 0
        }

        /// <summary>
        /// 统一消费接口发送消息
        /// </summary>
        /// <param name="modelString"></param>
        /// <returns></returns>
        public virtual async Task<TResponse> SendMessageAsync(string modelString)
        {
            // If a subclass does not override this overload, the caller gets default(TResponse),
            // which is null when TResponse is a class.
            return await Task.FromResult(default(TResponse));
        }

        /// <summary>
        /// 统一消费接口发送消息（POS消息必须要CustomerCode）
        /// </summary>
        /// <param name="modelString"></param>
        /// <param name="customerCode"></param>
        /// <returns></returns>
        public virtual async Task<TResponse> SendMessageAsync(string modelString,string customerCode)
        {
            // This overload also returns default unless overridden. It carries the customer code
            // that POS messages need.
            return await Task.FromResult(default(TResponse));
        }
    }
}
