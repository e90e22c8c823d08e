using System;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// 数据转换接口
    /// </summary>
    public interface IDataConvertManager
    {
        /// <summary>
        /// 数据转换
        /// </summary>
        void Convert();
    }
}
