/*
 * Holds a visitor type's progress: feedback, level and a task queue in which only the first entry
 * matters. AddFeedback changes feedback and caps it at the front task's threshold, or at
 * vVO.topFeedback when no tasks remain, opening the task once its threshold is reached. HasTask
 * and TryGetTask report that open front task.
 */
using UnityEngine;
using System.Collections.Generic;

//访客信息数据
public class StoreVisitorInfoData : BaseVO
{
    /// <summary>
    /// Hiding BaseVO.id means only assignments through this type load vVO, which AddFeedback and
    /// ColorName both read.
    /// </summary>
    public new int id
    {
        get { return base.id; }
        set
        {
            vVO = BaseSingle<ConfigManager>.GetInstance().GetVisitorVO(value);
            base.id = value;
        }
    }
    public VisitorVO vVO;//访客配置数据
    private int _isNew;//是否是新访客 0 否 1是
	public bool isNew
	{
		get{return _isNew!=0;}
		set{_isNew = value?1:0;}
	}
    public bool isOpen;//是否已开启
    public bool isGet;//反馈值是否已达到预估值
    public int level; //等级
    public int purchase;//猎手进店次数
    public int feedback;//反馈值

    public List<TaskData> taskList;//任务列表
	//判断是否直接存有任务
	public bool HasTask()
	{
		// taskList must be set; an empty list means no task.
		if(taskList.Count>0)
			return taskList[0].isOpen;
		return false;
	}
	//获取可实施的任务
	public bool TryGetTask(out TaskData tDA)
	{
		tDA = null;
		if(taskList.Count>0&&taskList[0].isOpen)
		{
			tDA = taskList[0];
			return true;
		}
		return false;
	}
	//移除任务
	public bool RemoveTask(TaskData tDA)
	{
		return taskList.Remove(tDA);
	}
    //反馈值增加
    public void AddFeedback(int value)
    {
        feedback += value;
		// Feedback is floored at 0 before it is capped.
		feedback = Mathf.Max(0,feedback);
        int unlockFeedback = feedback;//本次解锁的任务反馈值

        if (taskList.Count>0)
        {
            if (!taskList[0].isOpen)
            {
                // Trace: feedback 70 against a closed task needing 60 opens the task and caps
                // feedback at 60. At 50, the task stays closed and unlockFeedback equals feedback,
                // so nothing is capped.
                if (feedback >= taskList[0].feedback)
                {
                    taskList[0].isOpen = true;
                    unlockFeedback = taskList[0].feedback;
                }
            }else{
                // An already open front task holds feedback at its threshold until the task is
                // removed.
                unlockFeedback = taskList[0].feedback;
            }
		}else{
			unlockFeedback = vVO.topFeedback;
		}
        feedback = Mathf.Min(feedback,unlockFeedback);
    }

    public string ColorName
    {
        get
        {
            switch (level)
            {
                case 1:
                    return "<color=#00ff00>" + vVO.name + "</color>";
                case 2:
                    return "<color=#00deff>" + vVO.name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + vVO.name + "</color>";
                default:
                    return "<color=#00ff00>" + vVO.name + "</color>";
            }
        }
    }
}
