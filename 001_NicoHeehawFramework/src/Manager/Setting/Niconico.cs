/*
 * Serializable settings view model for the display windows: window rectangle, which views are
 * shown, title formats, and font and timing options for the overflow and list views. Each setter
 * calls OnPropertyChanged from ViewModel with the property's name. Ordinary setters return early
 * when the value is unchanged. The three timing and character-count setters instead clamp into a
 * range given by read-only Min/Max properties and raise the event every time. The Min/Max
 * properties carry no DataMember attribute, so only the settings themselves are written out.
 */
namespace NicoHeehaw.Framework.Manager.Setting {
	using System.Runtime.Serialization;

	[DataContractAttribute()]
	public class Niconico : ViewModel {
		/// <summary>
		/// Holds a separate Rectangle; changes to its Top, Left, Width or Height are raised by that
		/// object, not by Niconico.
		/// </summary>
		private Rectangle _window;
		private bool _showkakiko;
		private bool _showviewflow;
		private bool _showviewonelist;
		private bool _showviewlist;
		private bool _showviewnone;
		private bool _showrefres;
		private string _titlefmt;
		private string _titlefmtdefault;
		/// <summary>
		/// The 5–100 range for this value is enforced only in the Overflow_Mojisuu setter; direct
		/// field writes bypass it.
		/// </summary>
		private int _overflow_mojisuu;
		private int _overflow_mojitime;
		private bool _overflow_aaenable;
		private string _overflow_fontfamily;
		private float _overflow_fontsize;
		private bool _overflow_fontbold;
		private int _list_mojitime;
		private string _list_fontfamily;
		private float _list_fontsize;
		private bool _list_fontbold;
		
		/// <summary>
		/// 矩形クラス
		/// </summary>
		[DataMemberAttribute()]
		public Rectangle Window {
			get {
				return this._window;
			}
			set {
				// An equal value returns before OnPropertyChanged, so listeners hear only real
				// changes; the plain setters below all share this guard.
				if (this._window == value) return;
				this._window = value;
				OnPropertyChanged("Window");
			}
		}

		/// <summary>
		/// 書き込みウィンドウ表示
		/// </summary>
		[DataMemberAttribute()]
		public bool ShowKakiko {
			get {
				return this._showkakiko;
			}
			set {
				if (this._showkakiko == value) return;
				this._showkakiko = value;
				OnPropertyChanged("ShowKakiko");
			}
		}
		
		
		/// <summary>
		/// 流れるビュー 表示
		/// </summary>
		[DataMemberAttribute()]
		public bool ShowViewFlow {
			get {
				return this._showviewflow;
			}
			set {
				if (this._showviewflow == value) return;
				this._showviewflow = value;
				OnPropertyChanged("ShowViewFlow");
			}
		}

		/// <summary>
		/// 一行ビュー 表示
		/// </summary>
		[DataMemberAttribute()]
		public bool ShowViewOneList {
			get {
				return this._showviewonelist;
			}
			set {
				if (this._showviewonelist == value) return;
				this._showviewonelist = value;
				OnPropertyChanged("ShowViewOneList");
			}
		}

		/// <summary>
		/// リストビュー 表示
		/// </summary>
		[DataMemberAttribute()]
		public bool ShowViewList {
			get {
				return this._showviewlist;
			}
			set {
				if (this._showviewlist == value) return;
				this._showviewlist = value;
				OnPropertyChanged("ShowViewList");
			}
		}

		/// <summary>
		/// ビュー 非表示
		/// </summary>
		[DataMemberAttribute()]
		public bool ShowViewNone {
			get {
				return this._showviewnone;
			}
			set {
				if (this._showviewnone == value) return;
				this._showviewnone = value;
				OnPropertyChanged("ShowViewNone");
			}
		}

		/// <summary>
		/// レス参照
		/// </summary>
		[DataMemberAttribute()]
		public bool ShowRefRes {
			get {
				return this._showrefres;
			}
			set {
				if (this._showrefres == value) return;
				this._showrefres = value;
				OnPropertyChanged("ShowRefRes");
			}
		}

		/// <summary>
		/// ウィンドウタイトル
		/// </summary>
		[DataMemberAttribute()]
		public string TitleFmt {
			get {
				return this._titlefmt;
			}
			set {
				// Strings compare by value here, so assigning an equal string held in a different
				// instance raises nothing.
				if (this._titlefmt == value) return;
				this._titlefmt = value;
				OnPropertyChanged("TitleFmt");
			}
		}

		/// <summary>
		/// ウィンドウの既定タイトル
		/// </summary>
		[DataMemberAttribute()]
		public string TitleFmtDefault {
			get {
				return this._titlefmtdefault;
			}
			set {
				if (this._titlefmtdefault == value) return;
				this._titlefmtdefault = value;
				OnPropertyChanged("TitleFmtDefault");
			}
		}

		/// <summary>
		/// 通常ビュー 一行当たりの出力文字数
		/// </summary>
		[DataMemberAttribute()]
		public int Overflow_Mojisuu {
			get {
				return this._overflow_mojisuu;
			}
			set {
				// Clamped into 5–100: 3 becomes 5, 150 becomes 100, 40 stays 40.
				this._overflow_mojisuu = value < Overflow_Mojisuu_Min
					? Overflow_Mojisuu_Min
					: Overflow_Mojisuu_Max < value
					? Overflow_Mojisuu_Max
					: value;
				// Unlike the plain setters, this raises the event even when the value is unchanged
				// or clamps back to the same number.
				OnPropertyChanged("Overflow_Mojisuu");
			}
		}

		/// <summary>
		/// 通常ビュー 一行当たりの出力文字数 最小
		/// </summary>
		public int Overflow_Mojisuu_Min {
			get {
				// The bound is returned by a getter only, with no backing field, so it is never
				// serialized and cannot be changed at run time.
				return 5;
			}
		}

		/// <summary>
		/// 通常ビュー 一行当たりの出力文字数 最大
		/// </summary>
		public int Overflow_Mojisuu_Max {
			get {
				return 100;
			}
		}

		/// <summary>
		/// 通常ビュー 表示文字が消えるまでの時間
		/// </summary>
		[DataMemberAttribute()]
		public int Overflow_MojiTime {
			get {
				return this._overflow_mojitime;
			}
			set {
				// Clamped into 3000–60000: 1000 becomes 3000, 90000 becomes 60000.
				this._overflow_mojitime = value < Overflow_MojiTime_Min
					? Overflow_MojiTime_Min
					: Overflow_MojiTime_Max < value
					? Overflow_MojiTime_Max
					: value;
				OnPropertyChanged("Overflow_MojiTime");
			}
		}

		/// <summary>
		/// 通常ビュー 表示文字が消えるまでの時間 最小
		/// </summary>
		public int Overflow_MojiTime_Min {
			get {
				return 3000;
			}
		}

		/// <summary>
		/// 通常ビュー 表示文字が消えるまでの時間 最大
		/// </summary>
		public int Overflow_MojiTime_Max {
			get {
				return 60000;
			}
		}

		/// <summary>
		/// 通常ビュー アスキーアート有効
		/// </summary>
		[DataMemberAttribute()]
		public bool Overflow_AAEnable {
			get {
				return this._overflow_aaenable;
			}
			set {
				if (this._overflow_aaenable == value) return;
				this._overflow_aaenable = value;
				OnPropertyChanged("Overflow_AAEnable");
			}
		}

		/// <summary>
		/// 通常ビュー フォント
		/// </summary>
		[DataMemberAttribute()]
		public string Overflow_FontFamily {
			get {
				return this._overflow_fontfamily;
			}
			set {
				if (this._overflow_fontfamily == value) return;
				this._overflow_fontfamily = value;
				OnPropertyChanged("Overflow_FontFamily");
			}
		}

		/// <summary>
		/// 通常ビュー 文字サイズ
		/// </summary>
		[DataMemberAttribute()]
		public float Overflow_FontSize {
			get {
				return this._overflow_fontsize;
			}
			set {
				// Exact float comparison: any difference at all, however small, counts as a change
				// and raises the event.
				if (this._overflow_fontsize == value) return;
				this._overflow_fontsize = value;
				OnPropertyChanged("Overflow_FontSize");
			}
		}

		/// <summary>
		/// 通常ビュー フォント 太字
		/// </summary>
		[DataMemberAttribute()]
		public bool Overflow_FontBold {
			get {
				return this._overflow_fontbold;
			}
			set {
				if (this._overflow_fontbold == value) return;
				this._overflow_fontbold = value;
				OnPropertyChanged("Overflow_FontBold");
			}
		}

		/// <summary>
		/// 行表示 次行表示までの秒数 
		/// </summary>
		[DataMemberAttribute()]
		public int List_MojiTime {
			get {
				return this._list_mojitime;
			}
			set {
				// Uses the same 3000–60000 clamp as Overflow_MojiTime, e.g. 120000 becomes 60000.
				this._list_mojitime = value < List_MojiTime_Min
					? List_MojiTime_Min
					: List_MojiTime_Max < value
					? List_MojiTime_Max
					: value;
				OnPropertyChanged("List_MojiTime");
			}
		}

		/// <summary>
		/// 行表示 次行表示までの秒数 最小
		/// </summary>
		public int List_MojiTime_Min {
			get {
				return 3000;
			}
		}

		/// <summary>
		/// 行表示 次行表示までの秒数 最大
		/// </summary>
		public int List_MojiTime_Max {
			get {
				return 60000;
			}
		}

		/// <summary>
		/// 行表示 フォント
		/// </summary>
		[DataMemberAttribute()]
		public string List_FontFamily {
			get {
				return this._list_fontfamily;
			}
			set {
				if (this._list_fontfamily == value) return;
				this._list_fontfamily = value;
				OnPropertyChanged("List_FontFamily");
			}
		}

		/// <summary>
		/// 行表示 文字サイズ
		/// </summary>
		[DataMemberAttribute()]
		public float List_FontSize {
			get {
				return this._list_fontsize;
			}
			set {
				if (this._list_fontsize == value) return;
				this._list_fontsize = value;
				OnPropertyChanged("List_FontSize");
			}
		}

		/// <summary>
		/// 行表示 フォント 太字
		/// </summary>
		[DataMemberAttribute()]
		public bool List_FontBold {
			get {
				return this._list_fontbold;
			}
			set {
				if (this._list_fontbold == value) return;
				this._list_fontbold = value;
				OnPropertyChanged("List_FontBold");
			}
		}

		/// <summary>
		/// Fields keep their defaults, so the clamped ints start at 0, below their minimums, until
		/// a setter runs. DataContractSerializer skips this constructor but assigns DataMember
		/// properties through their setters, so loaded values are clamped too.
		/// </summary>
		public Niconico() {
		}
	}
}
