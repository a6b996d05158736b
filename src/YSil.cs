using System.Threading;

namespace QuaviNor {
    /// <summary>
    /// Represents a thread of execution in a program.
    /// </summary>
    public class YSil {
        /// <summary>
        /// A .NET thread can be started only once; calling Start a second time throws.
        /// </summary>
        Thread thread;

        /// <summary>
        /// Initializes a new background thread that executes the given runnable.
        /// </summary>
        public YSil(YRunnable run) {
            thread = new Thread(new ThreadStart(run.Run));
            // A background thread does not keep the process alive once all foreground threads have
            // ended.
            thread.IsBackground = true;
        }

        /// <summary>
        /// Initializes a new background thread that executes the given delegate.
        /// </summary>
        public YSil(ThreadStart Run) {
            thread = new Thread(Run);
            thread.IsBackground = true;
        }

        /// <summary>
        /// Sets the apartment state of a thread before it is started.
        /// </summary>
        public void SetApartmentState(ApartmentState state) {
            // Must be called before Start; the runtime throws if the apartment state is changed
            // after the thread has started.
            thread.SetApartmentState(state);
        }

        /// <summary>
        /// Sets a value indicating whether or not a thread is a background thread.
        /// </summary>
        public void SetBackground(bool b) {
            // Passing false makes the thread keep the process running until it finishes.
            thread.IsBackground = b;
        }

        /// <summary>
        /// Causes the operating system to change the state of the current instance to Running.
        /// </summary>
        public void Start() {
            thread.Start();
        }

        /// <summary>
        /// Raises a ThreadAbortException in the thread, if it is alive, to begin the process of terminating it.
        /// </summary>
        public void Abort() {
            if (thread.IsAlive) {
                thread.Abort();
            }
        }

        public static void Sleep(int sleep) {
            Thread.Sleep(sleep);
        }
    }

    public class YPipeGUIEventLoop : YRunnable {
        private YProfile profile;

        public YPipeGUIEventLoop(YProfile profile) {
            this.profile = profile;
        }

        public void Run() {
        }
    }
}
