/*
 * Declares storage operations for affairs. Add, update and delete report success as a bool. Both
 * list queries take M_Condition filters plus extra SQL text, and the second overload also takes a
 * date window.
 */
using System;
using System.Collections.Generic;
using AffairSystem.DataModel;

namespace AffairSystem.Interface
{
    /// <summary>
    /// 安排的数据访问接口
    /// </summary>
    public interface IDBAffairManager
    {
        bool AddAffair(Affair objAffair);
        bool Update(Affair objAffair);
        bool DelAffair(int id);
        Affair GetAffair(int id);
        IList<Affair> GetAffairList(IList<M_Condition> ilstCondition, string extraCondition);
        IList<Affair> GetAffairList(IList<M_Condition> ilstCondition, DateTime dtBegin, DateTime dtEnd, string extraCondition);
    }
}
