/*
 * Declares storage operations for affair types, keyed by an integer id, with a list query filtered
 * by M_Condition entries plus extra SQL text.
 */
using System.Collections.Generic;
using AffairSystem.DataModel;

namespace AffairSystem.Interface
{
    /// <summary>
    /// 安排类型的数据访问接口
    /// </summary>
    public interface IDBAffairTypeManager
    {
        bool Add(AffairType obj);
        bool Update(AffairType obj);
        bool Del(int id);
        AffairType GetAffairType(int id);
        IList<AffairType> GetAffairTypeList(IList<M_Condition> ilstCondition, string extraCondition);
    }
}
