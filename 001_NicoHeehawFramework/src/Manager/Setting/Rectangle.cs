/*
 * Serializable view model for a window's position and size, stored as four doubles. Each setter
 * raises a change notification named after its property, but only when the value actually differs.
 */
namespace NicoHeehaw.Framework.Manager.Setting
{
	using System.Runtime.Serialization;
	
	/// <summary>
	/// 矩形クラス
	/// </summary>
	[DataContractAttribute()]
	public class Rectangle : ViewModel {
		private double _top;
		private double _left;
		private double _width;
		private double _height;

		public Rectangle() {
		}

		/// <summary>
		/// Arguments come in top, left, width, height order. Each goes through its setter, and
		/// since the fields start at 0, a zero argument raises no event.
		/// </summary>
		public Rectangle(double top, double left, double width, double height) {
			this.Top = top;
			this.Left = left;
			this.Width = width;
			this.Height = height;
		}

		/// <summary>
		/// 表示位置
		/// </summary>
		[DataMemberAttribute()]
		public double Top {
			get {
				return this._top;
			}
			set {
				if (this._top == value) return;
				this._top = value;
				OnPropertyChanged("Top");
			}
		}

		/// <summary>
		/// 表示位置
		/// </summary>
		[DataMemberAttribute()]
		public double Left {
			get {
				return this._left;
			}
			set {
				if (this._left == value) return;
				this._left = value;
				OnPropertyChanged("Left");
			}
		}

		/// <summary>
		/// ウィンドウ幅
		/// </summary>
		[DataMemberAttribute()]
		public double Width {
			get {
				return this._width;
			}
			set {
				if (this._width == value) return;
				this._width = value;
				OnPropertyChanged("Width");
			}
		}

		/// <summary>
		/// 高さ
		/// </summary>
		[DataMemberAttribute()]
		public double Height {
			get {
				return this._height;
			}
			set {
				// Double comparison makes NaN unequal to itself, so assigning NaN raises the event
				// every time.
				if (this._height == value) return;
				this._height = value;
				OnPropertyChanged("Height");
			}
		}
	}
}
