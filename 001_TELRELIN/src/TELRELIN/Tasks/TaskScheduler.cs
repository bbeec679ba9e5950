/*
 * Runs game tasks held in a linked list sorted by ascending Priority, driving their per-frame
 * hooks and routing messages between them. Awake must run first, because it creates the list and
 * the queue. Releasing only flags a task. At the end of LateUpdate, flagged tasks get OnRelease
 * and are unlinked, then messages queued by SendMessage go through the same PostMessage routine
 * used for immediate posts. Task IDs come from a counter that skips 0, because 0 in a message
 * means address by type.
 */
using System;
using System.Collections.Generic;

using TELRELIN.Tasks.Base;

namespace TELRELIN.Tasks
{
    public class TaskScheduler
    {
        const int taskCapacity = 100;

        public TaskScheduler(GameMainObject parent)
        {
            Parent = parent;

            NextTaskID = 1;
        }

        /// <summary>
        /// Until this runs, TaskPriorityList and MessageQueue are null and every other method
        /// throws; the queue capacity is only an initial size, not a limit.
        /// </summary>
        public void Awake()
        {
            TaskPriorityList = new LinkedList<Task>();
            MessageQueue = new Queue<Message>(taskCapacity);
        }

        /// <summary>
        /// Flagged tasks are skipped here and in the other hook loops, but they stay in the list
        /// until the next LateUpdate cleanup.
        /// </summary>
        public void Start()
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;
            while (pData != null)
            {
                if (!pData.Value.IsReleased)
                {
                    pData.Value.Start();
                }

                pData = pData.Next;
            }
        }

        public void FixedUpdate()
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;
            while (pData != null)
            {
                if (!pData.Value.IsReleased)
                {
                    pData.Value.FixedUpdate();
                }

                pData = pData.Next;
            }
        }

        public void Update()
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;
            while (pData != null)
            {
                if (!pData.Value.IsReleased)
                {
                    pData.Value.Update();
                }

                pData = pData.Next;
            }
        }

        public void LateUpdate()
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;
            while (pData != null)
            {
                if (!pData.Value.IsReleased)
                {
                    pData.Value.LateUpdate();
                }

                pData = pData.Next;
            }

            // Cleanup runs before delivery, so tasks released this frame get no queued messages.
            // If a handler calls SendMessage during the drain, the while loop picks up that
            // message too in the same pass.
            RemoveFinishedOrExpiredTasks();
            while (MessageQueue.Count > 0)
            {
                PostMessage(MessageQueue.Dequeue());
            }
        }

        /// <summary>
        /// Inserts before the first task whose Priority is strictly greater, so equal priorities
        /// keep insertion order. With priorities [1,3,3,5], a new 3 lands between the second 3 and
        /// the 5. OnAddTask runs after linking, and the new ID is returned.
        /// </summary>
        public UInt32 AddTask(Task task)
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;

            task.TaskId = NextTaskID;
            ++NextTaskID;
            // After 0xFFFFFFFF the counter wraps to 0, and it is bumped again so that 0, which
            // means address by type, is never handed out.
            if (0 == NextTaskID)
            {
                ++NextTaskID;
            }

            while (pData != null)
            {
                if (pData.Value.Priority > task.Priority)
                {
                    TaskPriorityList.AddBefore(pData, task);
                    task.OnAddTask();
                    return (task.TaskId);
                }

                pData = pData.Next;
            }

            TaskPriorityList.AddLast(task);
            task.OnAddTask();
            return (task.TaskId);
        }

        /// <summary>
        /// Flags every task of this type, including tasks already flagged; none are removed until
        /// LateUpdate.
        /// </summary>
        public void ReleaseTask(TaskType type)
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;

            while (pData != null)
            {
                if (type == pData.Value.TaskType)
                {
                    ReleaseTask(pData.Value);
                }

                pData = pData.Next;
            }
        }

        public void ReleaseTask(UInt32 taskId)
        {
            Task task = GetTask(taskId);

            if (task != null)
            {
                ReleaseTask(task);
            }
        }

        /// <summary>
        /// Flag only: GetTask, TryGetTask and PostMessage still see the task until
        /// RemoveFinishedOrExpiredTasks unlinks it.
        /// </summary>
        public void ReleaseTask(Task task)
        {
            task.IsReleased = true;
        }

        public void ReleaseAllTask()
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;

            while (pData != null)
            {
                ReleaseTask(pData.Value);
                pData = pData.Next;
            }
        }

        /// <summary>
        /// Walks from the tail toward the head. Each node is looked up again with Find, and its
        /// predecessor is saved before Remove, so unlinking the current node does not break the
        /// walk.
        /// </summary>
        private void RemoveFinishedOrExpiredTasks()
        {
            LinkedListNode<Task> pData = TaskPriorityList.Last;

            while (pData != null)
            {
                LinkedListNode<Task> pRemove = null;
                if (TryGetTask(pData.Value, out pRemove))
                {
                    pData = pRemove.Previous;

                    // OnRelease is called while the task is still in the list, so it can still
                    // look up its siblings.
                    if (pRemove.Value.IsReleased)
                    {
                        pRemove.Value.OnRelease();
                        TaskPriorityList.Remove(pRemove);
                    }
                }
            }
        }

        /// <summary>
        /// LinkedList.Find searches from the head using the task's equality and returns the first
        /// matching node, or null.
        /// </summary>
        public bool TryGetTask(Task pointer, out LinkedListNode<Task> task)
        {
            task = TaskPriorityList.Find(pointer);

            return (task != null);
        }

        /// <summary>
        /// Deferred: the message is only delivered at the end of LateUpdate, and no handler result
        /// comes back to the caller.
        /// </summary>
        public void SendMessage(TaskType targetTaskType, int messageID, object param)
        {
            MessageQueue.Enqueue(new Message(targetTaskType, messageID, param));
        }
        public void SendMessage(UInt32 taskId, int messageID, object param)
        {
            MessageQueue.Enqueue(new Message(taskId, messageID, param));
        }

        /// <summary>
        /// Immediate: the handlers run synchronously inside this call, and their result is
        /// returned.
        /// </summary>
        public object PostMessage(TaskType targetTaskType, int messageID, object param)
        {
            Message msg = new Message(targetTaskType, messageID, param);
            return (PostMessage(msg));
        }
        public object PostMessage(UInt32 taskId, int messageID, object param)
        {
            Message msg = new Message(taskId, messageID, param);
            return (PostMessage(msg));
        }

        /// <summary>
        /// With a nonzero TargetTaskId, only the first task with that ID handles the message, and
        /// its return value is returned at once. Otherwise every task whose type matches, or every
        /// task when the type is None, handles it in priority order, and the last handler's value
        /// is returned. Null is returned when nothing matches. Released tasks still in the list are
        /// not skipped.
        /// </summary>
        public object PostMessage(Message msg)
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;
            object result = null;
            while (pData != null)
            {
                if (0 != msg.TargetTaskId)
                {
                    if (msg.TargetTaskId == pData.Value.TaskId)
                    {
                        return (pData.Value.HandleMessage(msg));
                    }
                }
                else if ((TaskType.None == msg.TargetTaskType) || (msg.TargetTaskType == pData.Value.TaskType))
                {
                    // Each later match overwrites result; with handlers returning A then B, the
                    // caller gets B.
                    result = pData.Value.HandleMessage(msg);
                }

                pData = pData.Next;
            }

            return (result);
        }

        /// <summary>
        /// Counts tasks that are flagged for release but not yet removed.
        /// </summary>
        public bool TryGetTask(TaskType targetTaskType)
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;

            while (pData != null)
            {
                if (targetTaskType == pData.Value.TaskType)
                {
                    return (true);
                }

                pData = pData.Next;
            }

            return (false);
        }

        /// <summary>
        /// Returns the first task in priority order with this ID; AddTask never assigns 0, so 0
        /// finds nothing unless TaskId was set from outside.
        /// </summary>
        public Task GetTask(UInt32 taskId)
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;

            while (pData != null)
            {
                if (taskId == pData.Value.TaskId)
                {
                    return (pData.Value);
                }
                pData = pData.Next;
            }

            return (null);
        }

        public Task GetTask(TaskType targetTaskType)
        {
            LinkedListNode<Task> pData = TaskPriorityList.First;

            while (pData != null)
            {
                if (targetTaskType == pData.Value.TaskType)
                {
                    return (pData.Value);
                }
                pData = pData.Next;
            }

            return (null);
        }

        /// <summary>
        /// Starts at 1 and only grows, apart from the wrap handled in AddTask.
        /// </summary>
        private UInt32 NextTaskID;

        private LinkedList<Task> TaskPriorityList { get; set; }
        private Queue<Message> MessageQueue { get; set; }
        private GameMainObject Parent { get; set; }

        private delegate void UpdateFunc(Task task);
    }
}
