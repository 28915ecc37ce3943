/*
 * Starts a DispatcherTimer that calls a given handler every interval milliseconds. timer_Tick is
 * one such handler: it counts ticks and stops the timer that raised them after 100.
 */
using System;
using System.Windows.Threading;

namespace RoadSectionDesign.Helper
{
    class TimeHelper
    {
        public DispatcherTimer timer = new DispatcherTimer();
        public int Count { get; set; }

        /// <summary>
        /// 以多少毫秒为间隔值调用一次方法。
        /// </summary>
        /// <param name="interval">间隔</param>
        /// <param name="timerHandler">需要被调用的方法</param>
        public void UsingTimer(int interval, TimerHandler timerHandler)
        {
            Count = 0;
            // Each call creates a new timer and resets Count, and the ticks run on the dispatcher
            // thread that created the timer.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(interval);//间隔值
            timer.Tick += new EventHandler(timerHandler);//挂载处理方法
            timer.Start();//开始
        }

        public void timer_Tick(object sender, EventArgs e)
        {
            Count++;
            DispatcherTimer timer = sender as DispatcherTimer;
            if (Count == 100)
            {
                timer.Stop();
            }
        }
    }
}
