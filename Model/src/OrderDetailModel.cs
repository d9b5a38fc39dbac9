using System;

namespace Model
{
    /// <summary>
    /// 列表页订单明细
    /// </summary>
    public class OrderDetailModel
    {
        /// <summary>
        /// Company key of the order line; the model holds data only and keeps no link between this
        /// and the other ids.
        /// </summary>
        public int companyid { get; set; }

        public int Id { get; set; }

        public string OrderNo { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int No { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Freight for the line, kept apart from Price; nothing here adds it into Money, so whoever
        /// fills the model must set each.
        /// </summary>
        public decimal Carriage { get; set; }

        public DateTime? AddTime { get; set; }

        /// <summary>
        /// 订单状态 10001已取消 10002已发起 10003已接单 10004已签收 10005已完结
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 注册证通用名称
        /// </summary>
        public string GenericName { get; set; }

        /// <summary>
        /// 注册证品牌（对标）
        /// </summary>
        public string proBrandName { get; set; }

        /// <summary>
        /// 生产产品名称（对标）
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// 注册证型号和规格
        /// </summary>
        public string productModel { get; set; }

        /// <summary>
        /// 注册证号（对标）
        /// </summary>
        public string InformationNum { get; set; }

        /// <summary>
        /// 生产产品企业（对标）
        /// </summary>
        public string EnterprisesCompany { get; set; }

        /// <summary>
        /// 生产产品注册人/备案人名称（对标）
        /// </summary>
        public string RegisteredPerson { get; set; }

        /// <summary>
        /// 注册证注册人/备案人名称
        /// </summary>
        public string SellerEntName { get; set; }

        public string productName { get; set; }

        /// <summary>
        /// Shipping time, nullable like the other dates so an unshipped line carries null rather
        /// than DateTime.MinValue.
        /// </summary>
        public DateTime? FHDate { get; set; }

        /// <summary>
        /// Null until the order is signed for; a set value matches Status 10004 or later only if
        /// the loader keeps them in step.
        /// </summary>
        public DateTime? SignForTime { get; set; }

        public int ProductId { get; set; }

        /// <summary>
        /// 总价
        /// </summary>
        public decimal Money { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string OrderStatusText { get; set; }

        /// <summary>
        /// 支付时间
        /// </summary>
        public DateTime? PayTime { get; set; }
        /// <summary>
        /// 支付日期[程序动态计算]
        /// </summary>
        public string PayDate { get; set; }

        /// <summary>
        /// 物件是否已到货
        /// </summary>
        public bool? IsArrived { get; set; }
        /// <summary>
        /// 已到物件格式化
        /// </summary>
        public string IsArrivedFormat { get; set; }

        /// <summary>
        /// 取消原因
        /// </summary>
        public string CancelReson { get; set; }

        /// <summary>
        /// Null when the order was never cancelled; read with CancelReson and the 10001 value of
        /// Status.
        /// </summary>
        public DateTime? CancelTime { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayTypeName { get; set; }

        /// <summary>
        /// 销售时是否允许进货 yes-启用  no-不启用
        /// </summary>
        public bool StoreIfStore { get; set; }

        /// <summary>
        /// 采购时是否允许进货 yes-启用  no-不启用
        /// </summary>
        public bool BuyIfStore { get; set; }
    }
}
