/*
 * Keeps fetched posts in memory, grouped by URL, in a static list guarded by one lock. Add creates
 * or extends a group and stamps its access time; Get reads without touching it. Start's timer
 * sweeps out stale groups; Quit disposes the timer.
 */
namespace NicoHeehaw.Framework.Manager {
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using Bbs;
	
	/// <summary>
	/// PostDatabase
	/// </summary>
	public class ResItemManager {
		#region MT Util
		private class Item {
			public string Url { get; set; }
			
			public List<BbsResItem> Items { get; set; }
			
			public DateTime Access { get; set; }
		}
		
		private static readonly object _lockObj = new object();
		private static List<Item> _resItems = new List<Item>();
		private static NicoHeehaw.Framework.Utility.TimerExeonce _timer;
		#endregion

		public static void Start()
		{
			// 60.分() is 3,600,000 ms, so sweeps run hourly, the first one an hour after Start.
			_timer = new NicoHeehaw.Framework.Utility.TimerExeonce(Tick, 60.分());
		}

		public static void Quit()
		{
			if(_timer != null) {
				_timer.Dispose();
				_timer = null;
			}
		}
		
		public static void Add(string url, List<BbsResItem> newItems) {
			lock(_lockObj) {
				var item = _resItems.FirstOrDefault(x => x.Url == url);
				if(item ==  null) {
					item = new Item();
					item.Url = url;
					// The caller's list is stored itself, not copied, and later Adds extend it, so
					// the caller's own changes to it show up here.
					item.Items = newItems;
					item.Access = DateTime.Now;
					_resItems.Add(item);
				} else {
					item.Items.AddRange(newItems);
					item.Access = DateTime.Now;
				}
			}
		}
		
		public static BbsResItem Get(string url, int no) {
			lock(_lockObj) {
				var item = _resItems.FirstOrDefault(x => x.Url == url);
				if(item != null) {
					return item.Items.FirstOrDefault(x => x.No == no);
				}
			}
			return null;
		}
		
		public static List<BbsResItem> Get(string url, List<int> nos) {
			lock(_lockObj) {
				var item = _resItems.FirstOrDefault(x => x.Url == url);
				if(item != null) {
					return item.Items.Where(x => nos.Contains(x.No)).ToList();
				}
			}
			return new List<BbsResItem>();
		}
		
		private static void Tick() {
			lock(_lockObj) {
				var tmp = new List<Item>();
				foreach(var item in _resItems) {
					// The comparison is strict: a group last added to at 10:01 survives an 11:00
					// sweep and is dropped at 12:00.
					if(DateTime.Now < item.Access.AddMinutes(60)) {
						tmp.Add(item);
					}
				}
				_resItems = tmp;
				GC.Collect();
			}
		}
		
		
	}
}
