/*
 * Two factories let the workflow pick business handlers. The ObteLixBPM one passes a process name
 * and task number to TombBPMHandler.Create, for work after a form is submitted. The NewSeeBPM one
 * passes a task number to TombBPMTaskHandler.Create, for task operations. In CustomBPMTaskHandler
 * the hooks do nothing and the Before* hooks always allow the operation.
 */
using COSystemLib.BPMWorkFlow;

namespace ObteLixBPM
{
    /// <summary>
    /// 流程提交后的业务处理类，按流程名：陵园业务流程(TombBPMHandler)写业务单据，其他流程(如请假申请)没有另外的业务处理
    /// </summary>
    public class CustomBPMHandlerFactory
    {
        public static CustomBPMHandler Create(string processName, int taskID)
        {
            // Any process name that TombBPMHandler.Create does not list gives null, so such
            // processes get no handler.
            return TombBPMHandler.Create(processName, taskID);
        }
    }
}

namespace NewSeeBPM
{
    /// <summary>
    /// 任务操作前后的业务处理(跳转、拒绝、退回、撤销、删除、收回、恢复)；Before* 返回 false 时不做该操作
    /// </summary>
    public class CustomBPMTaskHandler
    {
        public virtual void Jump(bool isOA, int[] stepIDs, string taskStepNames) { }
        public virtual void Reject(bool isOA) { }
        public virtual void RecedeRestart(bool isOA) { }
        public virtual void Abort(bool isOA) { }
        public virtual bool BeforeDelete(bool isOA) { return true; }
        public virtual void TaskDelete(bool isOA) { }
        public virtual void PickBackRestart(bool isOA) { }
        public virtual bool BeforeContinue(bool isOA) { return true; }
        public virtual void Continue(bool isOA) { }
        public virtual void RecedeBack(bool isOA, int fromStepID, int[] toStepIDs) { }
    }

    /// <summary>
    /// 任务操作的业务处理类，按任务：陵园业务流程的任务(TombBPMTaskHandler)改其单据状态，其他流程没有另外的业务处理
    /// </summary>
    public class CustomBPMHandlerFactory
    {
        public static CustomBPMTaskHandler Create(int taskID)
        {
            // This gives null when the task is missing or is not a tomb process.
            return TombBPMTaskHandler.Create(taskID);
        }
    }
}
