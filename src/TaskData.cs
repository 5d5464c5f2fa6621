/*
 * Holds one task's runtime state. Assigning id through this type loads its TaskVO, and feedback is
 * the threshold StoreVisitorInfoData.AddFeedback compares against when opening the task.
 */
using UnityEngine;

//任务数据
public class TaskData : BaseVO
{
    public new int id
    {
        get
        {
            return base.id;
        }
        set
        {
            tVO = BaseSingle<ConfigManager>.GetInstance().GetTaskVO(value);
            base.id = value;
        }
    }

    public TaskVO tVO;//任务配置数据

    public int feedback;//任务反馈值
    public bool isOpen;//是否满足任务解锁条件
   
   public override void CleanUp()
   {
       tVO = null;
       base.CleanUp();
   }
}
