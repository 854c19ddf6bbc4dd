/*
 * Declares storage operations for diaries, keyed by an integer id, with a list query filtered by
 * M_Condition entries plus extra SQL text.
 */
using System.Collections.Generic;
using AffairSystem.DataModel;

namespace AffairSystem.Interface
{
    /// <summary>
    /// 日记的数据访问接口
    /// </summary>
    public interface IDBDiaryManager
    {
        bool AddDiary(Diary objDiary);
        bool Update(Diary objDiary);
        bool DelDiary(int id);
        Diary GetDiary(int id);
        IList<Diary> GetDiaryList(IList<M_Condition> ilstCondition, string extraCondition);
    }
}
