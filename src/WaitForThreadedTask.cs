using System.Threading;
using UnityEngine;

/// <summary>
/// Runs a task on a new thread and lets a coroutine wait until it returns.
/// </summary>
internal class WaitForThreadedTask : CustomYieldInstruction
{
    private volatile bool isRunning;
    public WaitForThreadedTask(System.Action task, System.Threading.ThreadPriority priority = System.Threading.ThreadPriority.Normal)
    {
        this.isRunning = true;
        // A task that throws is logged, as the engine does for its threads, and the wait ends.
        Thread thread = new Thread(() => { try { task.Invoke(); } catch (System.Exception e) { Debug.LogException(e); } isRunning = false; });
        thread.Priority = priority;
        // The thread starts in the constructor, so work begins when the instruction is created,
        // before it is yielded.
        thread.Start();
    }

    public override bool keepWaiting
    {
        get
        {
            return isRunning;
        }
    }
}
