/*
 * Carries totals for one out-car record: summed amount and weight as decimals, a count as an int,
 * and a pick number.
 */
using System;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 生成报关单明细消息
    /// </summary>
    public class CabintCarInvoiceDetailEto
    {
        public Guid OutCarRecordId { get; set; }
        public decimal AllAmount { get; set; }
        public int AllNumber { get; set; }
        public decimal AllWeight { get; set; }
        public string PickNo { get; set; }
    }
}
