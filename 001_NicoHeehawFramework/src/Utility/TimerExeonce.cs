namespace NicoHeehaw.Framework.Utility {
	using System;
	using System.Threading;
	
	/// <summary>
	/// タイマークラス
	/// </summary>
	/// <remarks>
	/// 実行中にスキップする
	/// </remarks>
	public class TimerExeonce : IDisposable {
		private bool _runFlg;
		private Timer _timer;
		private Action _action;
		private int _interval;

		public int Interval {
			get {
				return this._interval;
			}
			set {
				_interval = value;
				// Due time 0 makes the action run immediately once the interval changes, then
				// every _interval ms.
				_timer.Change(0, _interval);
			}
		}

		/// <summary>
		/// 指定時間毎に処理を実行する
		/// </summary>
		/// <param name="action"></param>
		/// <param name="mSec"></param>
		public TimerExeonce(Action action, int mSec) {
			// _action is assigned before the timer exists, so even a mSec of 0 finds it set.
			_action = action;
			_timer = new Timer(Tick, null, mSec, mSec);
			_runFlg = false;
			_interval = mSec;
		}

		/// <summary>
		/// 指定時間毎に実行される処理
		/// </summary>
		/// <remarks>
		/// 前回の呼出中であれば実行されない
		/// </remarks>
		private void Tick(object o) {
			// The check and the set are one step under the lock, so two ticks on different
			// threads cannot both run the action.
			lock (this) {
				if (_runFlg)
					return;
				_runFlg = true;
			}
			try {
				_action.Invoke();
			}
			finally {
				_runFlg = false;
			}
		}
		
		public void Dispose() {
			if (_timer == null)
				return;
			var tmp = _timer;
			_timer = null;
			// The timer is disposed on a pool thread, so a tick already running may still finish
			// after Dispose returns.
			Extensions.ThreadPool(this, o => {
			                      	tmp.Dispose();
			                      	tmp = null;
			                      });
		}
	}
}
