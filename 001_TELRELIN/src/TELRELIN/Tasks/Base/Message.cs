/*
 * Carries one scheduler message, a numeric ID plus an untyped Param, addressed either by task type
 * (with TargetTaskId left at 0) or by one nonzero task ID. TaskScheduler.PostMessage checks the ID
 * first.
 */
using System;

namespace TELRELIN.Tasks.Base
{
    public class Message
    {
        public const int GlobalMessage_SendPacket = 1;

        public Message(TaskType targetTaskType, int messageID, object param)
        {
            TargetTaskType = targetTaskType;
            TargetTaskId = 0;
            ID = messageID;
            Param = param;
        }
        /// <summary>
        /// Type is set to Broadcast here; when targetTaskId is nonzero, PostMessage matches on the
        /// ID and ignores the type.
        /// </summary>
        public Message(UInt32 targetTaskId, int messageID, object param)
        {
            TargetTaskType = TaskType.Broadcast;
            TargetTaskId = targetTaskId;
            ID = messageID;
            Param = param;
        }
        public TaskType TargetTaskType { get; private set; }
        public UInt32 TargetTaskId { get; private set; }
        public int ID { get; private set; }
        public object Param { get; private set; }
    }
}
