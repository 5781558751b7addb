/*
 * Memoizes values in one process-wide static dictionary. AutoCache runs the factory only the first
 * time a key pair is seen and returns the stored value on later calls.
 */
namespace NicoHeehaw.Framework {
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// キャッシュクラス
	/// </summary>
	public class Cache {
		private static Dictionary<string, object> _cache = new Dictionary<string, object>();
		
		public static T AutoCache<T>(Type key1, string key2, Func<T> createCache) {
			return AutoCache<T>(key1.ToString(), key2, createCache);
		}
		
		public static T AutoCache<T>(string key1, string key2, Func<T> createCache) {
			var key = CreateKey(key1, key2);
			if (_cache.ContainsKey(key))
				return (T)_cache[key];
			// A null result is stored as well, so the factory is not rerun for that key.
			_cache[key] = createCache();
			return (T)_cache[key];
		}
		
		private static string CreateKey(string key1, string key2) {
			return Extensions.Fmt("___{0}___{1}", key1, key2);
		}
	}
}
