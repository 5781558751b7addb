/*
 * Gathers static extension helpers used across the framework. They cover case-insensitive regex
 * shortcuts, string tests, width conversion and trimming, and a Shift_JIS MD5 digest. There are
 * also WPF dispatcher, canvas, panel and chained-animation helpers, colour interpolation,
 * millisecond conversions, a reflection-based deep copy and SyncRoot accessors. The methods share
 * no state except the Random behind GetRandomColor. Other files lean on Fmt for cache keys and log
 * text, on 分 for timer periods and on ThreadPool to dispose timers off the calling thread.
 */
namespace NicoHeehaw.Framework
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Shapes;
	using Bbs;

	/// <summary>
	/// 拡張メソッド集
	/// </summary>
	public static class Extensions
	{
		#region 正規表現
		/// <summary>
		/// パターンマッチング
		/// </summary>
		/// <param name="str"></param>
		/// <param name="format"></param>
		/// <returns></returns>
		/// <remarks>
		/// Matchの出力例
		///  var result = "abc1abc2".RegMatch("[0-9]");
		///  Console.WriteLine(result.Value);
		/// （結果）1
		///  Console.WriteLine(result.Index);
		/// （結果）3
		///  Console.WriteLine(result.Length);
		/// （結果）1
		/// </remarks>
		public static Match RegMatch(this string str, string format)
		{
			// A new Regex is built on every call, and matching ignores case, so "[a-z]" also
			// matches capitals. A malformed pattern throws ArgumentException here.
			var r = new Regex(format, RegexOptions.IgnoreCase);
			return r.Match(str);
		}

		/// <summary>
		/// パターンマッチング
		/// </summary>
		/// <param name="str"></param>
		/// <param name="format"></param>
		/// <returns></returns>
		/// <remarks>
		/// Matchesの出力例
		///  var result = "abc1pqr5".RegMatches("[0-9]");
		///  foreach(Match match in result) {
		///      Console.WriteLine(match.Value);
		///  }
		/// （結果）1
		/// （結果）5
		/// </remarks>
		public static MatchCollection RegMatches(this string str, string format)
		{
			var r = new Regex(format, RegexOptions.IgnoreCase);
			return r.Matches(str);
		}

		/// <summary>
		/// パターンマッチング
		/// </summary>
		/// <param name="str"></param>
		/// <param name="format"></param>
		/// <returns></returns>
		/// <remarks>
		/// 出力例
		///  var result = "abc1pqr5".RegReplace("[0-9]", "");
		/// （結果）abcpqr
		/// </remarks>
		public static string RegReplace(this string str, string search, string replace)
		{
			// The replacement goes to Regex.Replace, so it may use $1-style group references, and
			// a literal dollar sign must be written as $$.
			var r = new Regex(search, RegexOptions.IgnoreCase);
			return r.Replace(str, replace);
		}
		#endregion
		#region 文字列操作
		/// <summary>
		/// 半角文字列へ変換
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string To半角(this string str)
		{
			// Narrow turns full-width characters into half-width ones, e.g. "ＡＢＣ１" becomes "ABC1".
			return Microsoft.VisualBasic.Strings.StrConv(str, Microsoft.VisualBasic.VbStrConv.Narrow, 0);
		}

		/// <summary>
		/// 全角文字列へ変換
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string To全角(this string str)
		{
			// Wide is the reverse of To半角, e.g. "ABC1" becomes "ＡＢＣ１".
			return Microsoft.VisualBasic.Strings.StrConv(str, Microsoft.VisualBasic.VbStrConv.Wide, 0);
		}

		/// <summary>
		/// 文字列が存在している場合はTrue
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static bool HasValue(this string str)
		{
			// Only null and "" count as empty, so a string made only of spaces returns true.
			if (string.IsNullOrEmpty(str)) return false;
			return true;
		}

		/// <summary>
		/// 文字列が存在していない場合はTrue
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static bool HasNone(this string str)
		{
			// HasNone and NoneValue give the same result for every input, the negation of
			// HasValue.
			if (string.IsNullOrEmpty(str)) return true;
			return false;
		}

		/// <summary>
		/// 文字列が存在していない場合はTrue
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static bool NoneValue(this string str)
		{
			if (string.IsNullOrEmpty(str)) return true;
			return false;
		}

		public static string Fmt(this string str, params object[] param)
		{
			// Behaves as string.Format: literal braces in str must be doubled, and a placeholder
			// index beyond the length of param throws FormatException.
			return string.Format(str, param);
		}
		public static string TrimSpace(this string str)
		{
			// Only the ASCII space is trimmed, from both ends; tabs and the full-width space
			// U+3000 remain.
			return str.Trim(new char[] { ' ' });
		}

		public static string TrimEnter(this string str)
		{
			// Removes any run of CR and LF characters from both ends, while line breaks inside the
			// string remain.
			return str.Trim(new char[] { '\r', '\n' });
		}

		public static List<int> ToRefRes(this string str)
		{
			var result = new List<int>();
			// Each run of digits becomes one number, so ">>12-15" yields [12, 15] rather than a
			// range, and "007" yields 7.
			var matchs = str.RegMatches("[0-9]+");
			int val;
			foreach (Match m in matchs)
			{
				val = 0;
				// A run too long for int, such as eleven digits, fails TryParse and is skipped, so
				// the list can be shorter than the number of runs.
				if (int.TryParse(m.Value, out val))
				{
					result.Add(val);
				}
			}
			return result;
		}
		#endregion
		#region プログラム
		/// <summary>
		/// 128bit(16進32文字)のハッシュ値
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static string MD5(this string source)
		{
			// The text is hashed as Shift_JIS bytes, so the digest equals another tool's only when
			// that tool hashes the same Shift_JIS encoding. Characters Shift_JIS cannot encode are
			// replaced before hashing.
			var bs = Encoding.GetEncoding("sjis").GetBytes(source);
			var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			var result = md5.ComputeHash(bs);
			var sb = new StringBuilder();
			for (int i = 0; i < result.Length; i++)
			{
				// The x2 format gives two zero-padded lowercase hex digits per byte, so the 16
				// hash bytes become 32 characters.
				sb.Append(result[i].ToString("x2"));
			}
			return sb.ToString();
		}
		#endregion

		#region Thread Window
		/// <summary>
		/// Window非同期処理
		/// </summary>
		/// <param name="wnd"></param>
		/// <param name="action"></param>
		/// <remarks>
		/// Window操作で、別スレッドから、Window操作したい場合
		/// 
		/// エラー                         |原　因
		/// ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		/// スレッド間操作が無効です:     |
		/// コントロールが作成されたスレッド|別スレッドからの操作が原因です。
		/// 以外のスレッドから、コントロー  |
		/// ルがアクセスあれようとしまし  |
		/// た。                          |
		/// ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		/// </remarks>
		public static void DispatchASync(this Window wnd, Action action)
		{
			// BeginInvoke queues the action on the window's UI thread and returns at once; an
			// exception thrown by the action surfaces on the UI thread, not in the caller.
			wnd.Dispatcher.BeginInvoke(action);
		}
		public static void DispatchSync(this Window wnd, Action action)
		{
			// Invoke blocks the caller until the action has run on the UI thread; when called from
			// that thread it runs the action directly.
			wnd.Dispatcher.Invoke(action);
		}
		#endregion

		#region ThreadPool
		public static void ThreadPool(this object obj, System.Threading.WaitCallback cb)
		{
			// The callback receives null as its state; obj takes no part beyond letting the call
			// be written as an extension.
			System.Threading.ThreadPool.QueueUserWorkItem(cb);
		}
		#endregion

		#region Canvas
		public static void Left(this Rectangle rect, double left)
		{
			// Sets the Canvas.Left attached property, which affects layout only while the
			// rectangle is a child of a Canvas; Top works the same way.
			Canvas.SetLeft(rect, left);
		}

		public static void Top(this Rectangle rect, double top)
		{
			Canvas.SetTop(rect, top);
		}

		/// <summary>
		/// 矩形内判定
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static bool InPoint(this Rect rect, Point point)
		{
			// Edges are inclusive: for a rect at (0,0) sized 10 by 10, the point (10,5) counts as
			// inside and OutPoint returns false for it.
			if(rect.Left <= point.X && point.X <= rect.Right)
				if(rect.Top <= point.Y && point.Y <= rect.Bottom)
					return true;
			return false;
		}
		
		/// <summary>
		/// 矩形外判定
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static bool OutPoint(this Rect rect, Point point)
		{
			return !rect.InPoint(point);
		}
		#endregion

		#region 色処理
		public static System.Windows.Media.Color PersentColor(System.Windows.Media.Color from, System.Windows.Media.Color to, int persent)
		{
			// Linear interpolation on the float scRGB channels: 0 returns from, 100 returns to,
			// and values outside 0–100 extrapolate. Example: ScR 0.2 to 0.6 at 25 gives 0.4 * 25 /
			// 100 + 0.2 = 0.3.
			return new System.Windows.Media.Color()
			{
				ScA = (to.ScA - from.ScA) * persent / 100f + from.ScA,
				ScR = (to.ScR - from.ScR) * persent / 100f + from.ScR,
				ScG = (to.ScG - from.ScG) * persent / 100f + from.ScG,
				ScB = (to.ScB - from.ScB) * persent / 100f + from.ScB,
			};
		}

		public static System.Windows.Media.Color GetRandomColor()
		{
			var bytes = new byte[3];
			// Each call draws three bytes from the one shared Random. FromRgb sets alpha to 255,
			// so the colour is always opaque.
			r.NextBytes(bytes);
			return System.Windows.Media.Color.FromRgb(bytes[0], bytes[1], bytes[2]);
		}
		private static Random r = new Random();
		#endregion

		#region 要素操作
		public static void Remove(this FrameworkElement element)
		{
			// Only a Panel parent is handled; an element with any other kind of parent, or with
			// none, is left where it is.
			var panel = element.Parent as Panel;
			if(panel != null)
				panel.Children.Remove(element);
		}

		public static void Add(this Panel panel, FrameworkElement element)
		{
			panel.Children.Add(element);
		}
		#endregion

		#region アニメーション
		/// <summary>
		/// アニメーション終了後に要素を削除します
		/// </summary>
		/// <param name="element"></param>
		/// <param name="dp"></param>
		/// <param name="objs"></param>
		public static void AnimationAndDelete(this FrameworkElement element, DependencyProperty dp, params object[] objs)
		{
			List<AnimationTimeline> anims = new List<AnimationTimeline>();
			List<DependencyProperty> dpnds = new List<DependencyProperty>();
			var dpnd = dp;
			// Each timeline takes the most recent DependencyProperty seen before it, starting from
			// dp. With dp = Opacity and objs = (a1, Canvas.LeftProperty, a2), a1 animates Opacity
			// and a2 animates Canvas.Left.
			foreach(var obj in objs) {
				if(obj is AnimationTimeline) {
					anims.Add(obj as AnimationTimeline);
					dpnds.Add(dpnd);
				}
				else if(obj is DependencyProperty)
					dpnd = obj as DependencyProperty;
			}
			for(int idx = 0;idx<anims.Count;idx++) {
				// nextIdx is declared inside the loop so each handler captures its own value;
				// capturing idx, which the for loop shares across iterations, would make every
				// handler read its final value.
				int nextIdx = idx +1;
				// Only the last timeline's Completed removes the element, so it stays on screen
				// until the whole chain has finished.
				if (idx == anims.Count -1)
					anims[idx].Completed += (o, e) => element.Remove();
				else
					anims[idx].Completed += (_, __)=> element.BeginAnimation(dpnds[nextIdx], anims[nextIdx]);
			}
			// Only the first timeline starts here; each later one is started by its predecessor's
			// Completed handler. If objs holds no timeline, anims[0] throws
			// ArgumentOutOfRangeException.
			element.BeginAnimation(dpnds[0], anims[0]);
		}
		#endregion

		#region ミリ秒での処理
		public static int ミリ秒(this int msec)
		{
			return msec;
		}
		
		public static int 秒(this int sec)
		{
			// Example: 5.秒() is 5000, and 60.分() is 3,600,000.
			return sec * 1000;
		}
		
		public static int 分(this int min)
		{
			return min * 1000 * 60;
		}
		
		public static Duration ToDuration(this int msec)
		{
			return new Duration(TimeSpan.FromMilliseconds(msec));
		}
		
		public static int Max(int left, int right)
		{
			if (left < right)
				return right;
			return left;
		}
		
		public static int Min(int left, int right)
		{
			if (left > right)
				return right;
			return left;
		}
		#endregion
		
		#region DeepCopy
		/// <summary>
		/// 複製物を生成
		/// </summary>
		/// <returns></returns>
		public static T DeepClone<T>(this T target)
		{
			// The copy is built from the static type T, so a derived object held in a base-typed
			// variable comes back as the base type, with only that type's fields.
			var type = typeof(T);
			return (T)target.DeepClone(type);
		}
		
		public static object DeepClone(this object target, Type t)
		{
			// An array is copied and each class-typed element cloned as the element type.
			if (t.IsArray) {
				var src = (Array)target;
				// Clone makes a shallow copy, which already suffices when the elements are value
				// types or strings.
				var arr = (Array)src.Clone();
				var et = t.GetElementType();
				if (!et.IsValueType && et != typeof(string))
					for (int i = 0; i < arr.Length; i++)
						arr.SetValue(src.GetValue(i) == null ? null : src.GetValue(i).DeepClone(et), i);
				return arr;
			}
			// Requires a parameterless constructor on t; without one, Activator.CreateInstance
			// throws MissingMethodException.
			var obj = Activator.CreateInstance(t);
			// Private fields of base classes are declared there, so each type of the chain is read.
			var fieldInfos = new List<System.Reflection.FieldInfo>();
			for (var bt = t; bt != null; bt = bt.BaseType)
				fieldInfos.AddRange(bt.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly));
			foreach (var fieldInfo in fieldInfos) {
				var ft = fieldInfo.FieldType;
				// Event handlers stay with the original, so the clone tells none of its listeners.
				if (typeof(Delegate).IsAssignableFrom(ft)) continue;
				// A struct is copied as a whole, so any reference held inside a struct field stays
				// shared with the original.
				if (ft.IsValueType || ft == typeof(string)) {
					var val = fieldInfo.GetValue(target);
					fieldInfo.SetValue(obj, val);
				}
				else if (ft.IsClass) {
					var val = fieldInfo.GetValue(target);
					// The recursion uses the field's declared type, and two fields pointing at one
					// object each receive a separate copy.
					var val2 = val == null ? null : val.DeepClone(ft);
					fieldInfo.SetValue(obj, val2);
				}
				else {
					// Reached for fields that are neither value types nor classes, such as
					// interface-typed fields.
					throw new Exception();
				}
			}
			return obj;
		}
		#endregion

		#region スレッドセーフ
		public static object SyncRoot<T>(this Queue<T> obj)
		{
			// Returns the same object on every call for a given collection, so every piece of code
			// that locks on it excludes the others.
			return ((System.Collections.ICollection)obj).SyncRoot;
		}

		public static object SyncRoot<T>(this List<T> obj)
		{
			return ((System.Collections.ICollection)obj).SyncRoot;
		}

		public static object SyncRoot<T, T2>(this Dictionary<T, T2> obj)
		{
			return ((System.Collections.ICollection)obj).SyncRoot;
		}
		#endregion
	}
}
