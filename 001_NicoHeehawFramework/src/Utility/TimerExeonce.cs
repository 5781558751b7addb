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
			// The timer is created before _action is assigned; a mSec of 0 could fire Tick while
			// _action is still null.
			_timer = new Timer(Tick, null, mSec, mSec);
			_action = action;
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
			// The flag is not atomic, so two ticks on different threads can both pass this check
			// and run the action at once.
			if (_runFlg)
				return;
			try {
				_runFlg = true;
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
