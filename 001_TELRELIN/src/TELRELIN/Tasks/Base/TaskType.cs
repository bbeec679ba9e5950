namespace TELRELIN.Tasks.Base
{
    /// <summary>The kind of a Task; messages are addressed by it.</summary>
    public enum TaskType
    {
        None,
        Broadcast,
        FieldTask,
    }
}
