/*
 * A three-part operation location used by the last-mile status message; all three parts are plain
 * strings.
 */
namespace Yee.Api.Eto
{
    /// <summary>
    /// 操作地点
    /// </summary>
    public class OpAddress
    {
        public string Country { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
    }
}
