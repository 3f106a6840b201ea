using System.Threading;
using UnityEngine;

/// <summary>
/// Runs a task on a new thread and lets a coroutine wait until it returns.
/// </summary>
internal class WaitForThreadedTask : CustomYieldInstruction
{
    private bool isRunning;
    public WaitForThreadedTask(System.Action task, System.Threading.ThreadPriority priority = System.Threading.ThreadPriority.Normal)
    {
        this.isRunning = true;
        Thread thread = new Thread(() => { task.Invoke(); isRunning = false; });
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
