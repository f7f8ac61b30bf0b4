/*
 * Queues an action on a pool thread and returns without waiting.
 */
using System;
using System.Threading;

namespace HardwareInterface.SDK;

public static class Loom
{
    public static void RunAsync(Action action) => ThreadPool.QueueUserWorkItem(_ => action());
}
