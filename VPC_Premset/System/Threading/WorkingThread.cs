/*
 * Runs a subclass's work on its own thread: StartWork once, then DoWork over and over until
 * Terminate is called, then EndWork. A periodic winmm multimedia timer sets an auto-reset event on
 * each tick. The loop waits on that event for at most 1 ms before each DoWork call, so both the
 * timer period and that wait set the pace. The constructor decides through the Suspended property
 * whether the thread starts at once, and the same property pauses and resumes it later.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Threading
{
    /// <summary>
    /// Ein Thread bei dem in der DoWork Funktion nur ausgeführt wird.
    /// Und dann für eine Zeit der Thread schlafen gelegt wird.
    /// 
    /// </summary>
    public abstract class WorkingThread
    {
        [DllImport("Winmm.dll")]
        static extern Int32 timeGetTime();

        [DllImport("winmm.dll")]
        private static extern uint timeGetDevCaps( out TimeCaps timeCaps, int size);


        /// <summary>
        /// Id returned by timeSetEvent, which timeKillEvent needs when the loop ends.
        /// </summary>
        uint fastTimer;
        public delegate void TimerEventHandler(UInt32 id, UInt32 msg, ref Int32 userCtx, Int32 rsv1, Int32 rsv2);
        /// <summary>
        /// Held in a field so the delegate stays reachable for as long as the native timer can call
        /// it.
        /// </summary>
        TimerEventHandler timerEvent;

        [DllImport("WinMM.dll", SetLastError = true)]
        static extern UInt32 timeSetEvent(int msDelay, int msResolution, TimerEventHandler handler, ref Int32 userCtx, int eventType);

        [DllImport("WinMM.dll", SetLastError = true)]
        static extern UInt32 timeKillEvent(UInt32 timerEventId);

        private AutoResetEvent ResponseEvent = new AutoResetEvent(false);
        protected Thread ExecThread;

        private struct TimeCaps
        {
            public uint minimum;
            public uint maximum;
            public TimeCaps(uint minimum, uint maximum)
            {
                this.minimum = minimum;
                this.maximum = maximum;
            }
        }




        /// <summary>
        /// Reads the smallest and largest periods, in milliseconds, that the timer device supports.
        /// </summary>
        private void GetCapabilities(out uint minimum, out uint maximum)
        {
            TimeCaps tc = new TimeCaps();
            timeGetDevCaps(out tc, Marshal.SizeOf(tc));
            minimum = tc.minimum;
            maximum = tc.maximum;

        }


        private void ExecFrame()
        {
            try
            {
                uint target, resolution;
                // Only the minimum period is used, both as the timer's delay and as its
                // resolution.
                GetCapabilities(out target, out resolution);

                Int32 userCtx = 0;
                timerEvent = new TimerEventHandler(this.tickHandler);
                // Event type 1 makes the timer periodic, so tickHandler fires every target
                // milliseconds until the timer is killed.
                fastTimer = timeSetEvent((int)target, (int)target, timerEvent, ref userCtx, 1);
                StartWork();
                while (!Terminated)
                {

                   // The wait result is ignored: a missed tick only delays DoWork by the 1 ms
                   // timeout.
                   ResponseEvent.WaitOne(1);
                    DoWork();
                   
                }
                de.belderio.VideoLibrary.Common.Logger.Write(this.ToString() + " ExecFrame", @"Terminated", -2);
            }
            finally
            {
                // The finally block also runs when the thread is aborted, so EndWork and the timer
                // cleanup happen on every way out of the loop.
                EndWork();
                //das muss man immer erst zum schluss ausführen
                timeKillEvent(fastTimer);
            }



        }
        private bool suspended;
        /// <summary>
        /// Hält den Thread an oder setzt ihn fort
        /// </summary>
        public bool Suspended
        {
            get
            {
                return suspended;
            }
            // Setting true suspends only a running thread; an unstarted thread stays unstarted.
            // Setting false starts an unstarted thread or resumes a suspended one, so the first
            // false starts it and any later false resumes it.
            set
            {
               suspended = value;
               if (value == true && ExecThread.IsAlive == true)
               {
                   ExecThread.Suspend();
               }
               else if (value == false)
               {
                   if ((ExecThread.ThreadState & System.Threading.ThreadState.Unstarted) != 0)
                   {
                       ExecThread.Start();
                   }
                   else if ((ExecThread.ThreadState & System.Threading.ThreadState.Suspended) != 0)
                   {
                       ExecThread.Resume();
                   }                 
               }
            }
        }
        public WorkingThread()
            : this(false)
        {     

        }


        public WorkingThread(bool suspended)
        {
            ExecThread = new Thread(new ThreadStart(this.ExecFrame));
            // With false the new thread is still unstarted, so this starts it at once; with true
            // it waits until Suspended is set to false.
            this.Suspended=suspended;
          
        } 
        /// <summary>
        /// Use to terminated the main thread
        /// </summary>
        public virtual void Terminate()
        {
            // Only sets the flag; the loop sees it after the current DoWork returns.
            terminated = true;
        }

        private bool terminated = false;
        public bool Terminated
        {
            get
            {
                return terminated;
            }
        }

        public void Abort()
        {
            // Ends the thread with a ThreadAbortException; ExecFrame's finally block still runs.
            this.ExecThread.Abort();
        }

        protected abstract void StartWork();

        protected abstract void DoWork();

        protected abstract void EndWork();
        /// <summary>
        /// Runs on the timer's callback thread and only signals the event the work loop waits on.
        /// </summary>
        private void tickHandler(UInt32 id, UInt32 msg, ref Int32 userCtx, Int32 rsv1, Int32 rsv2)
        {
            ResponseEvent.Set();
        }
    }
}
