/*
 * Loads parameter types from System_ParamType into the object's own data through Fill, and builds
 * a SystemParamValue filled with the values of one type.
 */
using System;
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 系统参数类型(System_ParamType)：ParamType 1 为可维护的单值参数，其他为只读
    /// </summary>
    public class SystemParamType : BusinessBase
    {
        public SystemParamType()
            : base("System_ParamType", "ParamTypeID", "ParamTypeID")
        {
        }

        /// <summary>
        /// 参数类型列表，where 为 " And ..." 形式的条件；结果也作为当前数据
        /// </summary>
        public DataTable findAll(string where)
        {
            // No space follows 1=1, so where must begin with a space, as in " And ..."; a negative
            // Code from Fill becomes an exception carrying its Summary.
            ReturnCode rc = Fill("Select * From System_ParamType Where 1=1" + where + " Order By ParamInModel,ParamTypeID", null);
            if (rc.Code < 0)
                throw new Exception(rc.Summary);
            return Datatable;
        }

        /// <summary>
        /// 该类型的参数值
        /// </summary>
        public SystemParamValue getValues(string paramTypeId)
        {
            SystemParamValue values = new SystemParamValue();
            // findByType fills the new object, so its Datatable already holds that type's values
            // when it is returned.
            values.findByType(paramTypeId);
            return values;
        }
    }
}
