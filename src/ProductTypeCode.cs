namespace Ralvator.Reg
{
    /// <summary>
    /// 系统产品类型
    /// </summary>
    public enum ProductTypeCode
    {
        /// <summary>
        /// 乐销
        /// </summary>
        Lengku = 0,
        /// <summary>
        /// 珠宝
        /// </summary>
        Jewelry = 1,
        /// <summary>
        /// 建材
        /// </summary>
        Jiancai = 2,
        /// <summary>
        /// 美容
        /// </summary>
        Meirong = 3,
        /// <summary>
        /// 洗衣
        /// </summary>
        Xiyi = 4,
        /// <summary>
        /// 婚纱摄影
        /// </summary>
        Piju = 5,
        /// <summary>
        /// 物流
        /// </summary>
        Wuliu = 6,
        /// <summary>
        /// 连锁
        /// </summary>
        Liansuo = 7,
        /// <summary>
        /// 烟草批发
        /// </summary>
        Wutai = 8,
        /// <summary>
        /// 保险
        /// </summary>
        Baoxian = 9,
        /// <summary>
        /// 销售管理
        /// </summary>
        Sales = 10,
        /// <summary>
        /// 奶茶
        /// </summary>
        Naicha = 11,
        /// <summary>
        /// 服装
        /// </summary>
        Clothing = 12,
        /// <summary>
        /// 不页机
        /// </summary>
        Buye = 13,
        /// <summary>
        /// 服装工厂
        /// </summary>
        Garment = 14,
        /// <summary>
        /// 眼镜
        /// </summary>
        Yanjing = 15,
        /// <summary>
        /// 家居
        /// </summary>
        Jiaju = 16,
        /// <summary>
        /// 汽配
        /// </summary>
        Qipei = 17,
        /// <summary>
        /// 汽修
        /// </summary>
        Qixiu = 18,
        /// <summary>
        /// 快递
        /// </summary>
        Kuaidi = 19,
        /// <summary>
        /// 眼科
        /// </summary>
        Yanke = 20,
        /// <summary>
        /// 设备服务
        /// </summary>
        Shebei = 21
    }
}
