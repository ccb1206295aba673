/*
 * Base reply type with success flag, code and message fields.
 */
namespace WelroRio.Core.Api
{
    public class SynotiaResponse
    {
        /// <summary>
        /// Success is true unless the reply sets it, so a missing flag counts as success.
        /// </summary>
        public bool Success { get; set; } = true;
        public string Code { get; set; } = string.Empty;
        public string Msg { get; set; } = string.Empty;
    }
}
