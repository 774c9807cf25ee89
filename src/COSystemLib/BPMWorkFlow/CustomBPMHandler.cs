/*
 * Declares the hook that subclasses implement for each process to run after a workflow step is
 * submitted, plus an exception that business code throws to refuse a workflow operation with a
 * message.
 */
using System;
using System.Xml;

namespace COSystemLib.BPMWorkFlow
{
    /// <summary>
    /// 某流程提交后的业务处理(由 ObteLixBPM.CustomBPMHandlerFactory 按流程名建立)；返回错误说明，成功为空串
    /// </summary>
    public abstract class CustomBPMHandler
    {
        public abstract string DoCustomBusiness(string taskID, string stepID, string method, string isFinished, XmlDocument doc, string isSaved);
    }

    /// <summary>
    /// 业务不允许某个工作流操作时的异常
    /// </summary>
    public class NSBPMException : Exception
    {
        public NSBPMException(string message) : base(message)
        {
        }
    }
}
