/*
 * Raises threadStartEvent with 100 as sender, then threadEvent every 100 ms with each step index,
 * then threadEndEvent. runMethod blocks its thread about ten seconds, and all three events need
 * subscribers.
 */
using System;
using System.Threading;

namespace RoadSectionDesign.Helper
{
    public class ThreadMethod
    {
        public event EventHandler threadStartEvent;
        public event EventHandler threadEvent;
        public event EventHandler threadEndEvent;

        public void runMethod()
        {
            int threadEndNumber = 100;
            threadStartEvent(threadEndNumber, new EventArgs());
            for (int i = 0; i < threadEndNumber; i++)
            {
                Thread.Sleep(100);
                threadEvent(i, new EventArgs());
            }
            threadEndEvent(new object(), new EventArgs());
        }
    }
}
