// Stand-in for the UniLocalNotification plug-in: there is no phone to remind. It keeps the pending reminders, and
// prints each one registered and each cancel.
using System;
using System.Collections.Generic;

public static class UniLocalNotification
{
    public static readonly List<(int delay, string message, string title)> pending = new List<(int, string, string)>();

    public static void Initialize() => Console.WriteLine("reminders: ready");

    public static void Register(int delay, string message, string title)
    {
        pending.Add((delay, message, title));
        Console.WriteLine($"reminder in {delay} s: {title} {message}");
    }

    public static void CancelAll()
    {
        pending.Clear();
        Console.WriteLine("reminders: all cancelled");
    }
}
