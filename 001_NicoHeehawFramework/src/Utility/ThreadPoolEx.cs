/*
 * Runs an action on the thread pool and tracks its status so another thread can stop it
 * cooperatively. The action must poll IsAborting and return once it is set by Abort or
 * AbortAndWait. When the action returns, Run becomes None and Aborting becomes Aborted;
 * AbortAndWait waits for Aborted, then resets the status to None.
 */
namespace NicoHeehaw.Framework.Utility {
	using System;
	using System.Threading;
	
	/// <summary>
	/// スレッドクラス
	/// </summary>
	public class ThreadPoolEx {
		/// <summary>
		/// volatile so that each pass of the wait loop in AbortAndWait rereads the field.
		/// </summary>
		private volatile ThreadStatus status;

		public bool IsAborting {
			get {
				return status == ThreadStatus.Aborting;
			}
		}

		private enum ThreadStatus {
			None,
			Run,
			Aborting,
			Aborted,
		}


		public void Execute(Action<ThreadPoolEx> action) {
			ThreadPool.QueueUserWorkItem(
				_ => {
					try {
						status = ThreadStatus.Run;
						action(this);
					}
					finally {
						lock (this) {
							if (status == ThreadStatus.Aborting) {
								status = ThreadStatus.Aborted;
							}
							else if (status == ThreadStatus.Run) {
								status = ThreadStatus.None;
							}
						}
					}
				});

		}
		/// <summary>
		/// スレッドの終了
		/// </summary>
		public void AbortAndWait() {
			switch (status) {
				case ThreadStatus.Aborting:
				case ThreadStatus.Run:
					// The worker may have finished since status was read; then there is nothing to
					// wait for.
					lock (this) {
						if (status != ThreadStatus.Run && status != ThreadStatus.Aborting) break;
						status = ThreadStatus.Aborting;
					}
					// Sleep(0) yields the time slice while the worker's finally block has not yet
					// set Aborted.
					while (status != ThreadStatus.Aborted)
						Thread.Sleep(0);
					status = ThreadStatus.None;
					break;
				default:
					break;
			}
		}

		public void Abort() {
			if (status == ThreadStatus.Run) {
				status = ThreadStatus.Aborting;
			}
		}
	}
}
