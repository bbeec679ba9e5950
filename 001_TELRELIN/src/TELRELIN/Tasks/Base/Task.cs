/*
 * Base for the units of work TaskScheduler runs: the scheduler assigns TaskId, keeps tasks ordered
 * by ascending Priority, calls the per-frame hooks while IsReleased is false, and routes messages
 * to HandleMessage.
 */
using System;

namespace TELRELIN.Tasks.Base
{
    public abstract class Task
    {
        public Task(TaskType taskType, int priority)
        {
            Priority = priority;
            TaskType = taskType;

            IsReleased = false;
        }
        public UInt32 TaskId { get; set; }
        public TaskType TaskType { get; private set; }
        public int Priority { get; private set; }
        public object Data { get; set; }
        public object FadeData { get; set; }
        /// <summary>
        /// Setting this only flags the task; the scheduler calls OnRelease and unlinks it at the
        /// end of its next LateUpdate.
        /// </summary>
        public bool IsReleased { get; set; }
        
        public virtual void Start() { }
        public virtual void FixedUpdate() { }
        public virtual void Update() { }
        public virtual void LateUpdate() { }
        public virtual void OnAddTask() { }
        public virtual void OnRelease() { }
        public abstract object HandleMessage(Message message);
    }
}
