/*
 * Lays NiconicoView over another window and follows it. Docking starts after a mouse-up when the
 * points just outside all four view corners hit the same foreign window, or when ChallengeDock
 * picks the window under a point. It stops when the corners disagree or the target is lost. While
 * docked, a TimerExeonce calls DockTick, which moves the view onto the target, less stored
 * margins, and ties Topmost to the target being in front.
 */
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Utility;
using static NicoHeehaw.Framework.Win32API;
using System;
using System.Windows;

namespace NicoHeehaw.View.Niconico
{
	public class DockModule
	{
		#region Property
		private NiconicoView View { get; set; }
		private TimerExeonce dockTimer { get; set; }
		//ドッキング先
		private IntPtr dockWHND = IntPtr.Zero;
		//前回の値
		private RECT 前回の位置 = new RECT();
		//相対位置
		private RECT 相対 = new RECT();
		private bool dockIsTop = true;

		public string Debug { get { return "Dock({0})".Fmt( dockWHND ); } }
		public bool IsDocking { get { return dockWHND != IntPtr.Zero; } }
		#endregion

		#region Function
		public DockModule( NiconicoView view )
		{
			View = view;
		}
		public void Load()
		{
			View.MouseUp += DockCheck;

			DockCheck( null, null );
		}
		public void Unload()
		{
			View.MouseUp -= DockCheck;

			if( dockTimer != null )
			{
				dockTimer.Dispose();
				dockTimer = null;
			}
		}
		#endregion

		public void ChallengeDock( Point mp )
		{
			View.DispatchASync( () =>
			{
				//handleはwindowをさしているので、挑戦不可
				//マウスの下のハンドルがとりたい
				var newWHND = GetHWndFromScreenPos( mp );
				// Zero covers both no window and the view itself, so a point on the view does not
				// dock.
				if( newWHND == IntPtr.Zero )
				{
					return;
				}
				DockStart( newWHND );

				//相対設定
				相対 = new RECT();
				// Overwrites the margins DockStart just computed, so the view fills the target
				// inset by 2 pixels per side; clearing 前回の位置 makes the next tick apply this at
				// once.
				相対.left = 2;
				相対.top = 2;
				相対.right = 2;
				相対.bottom = 2;
				前回の位置 = new RECT();
			});
		}
		private void DockCheck( object sender, System.Windows.Input.MouseButtonEventArgs e )
		{
			// Widens the view's bounds one pixel outward, truncating doubles: Left 100 and Width
			// 300 give l 99 and r 401.
			var t = (int)View.Top - 1;
			var b = (int)( View.Top + View.Height ) + 1;
			var l = (int)View.Left - 1;
			var r = (int)( View.Left + View.Width ) + 1;

			IntPtr wLT = GetHWndFromScreenPos( new POINT( l, t ) );
			IntPtr wRT = GetHWndFromScreenPos( new POINT( r, t ) );
			IntPtr wLB = GetHWndFromScreenPos( new POINT( l, b ) );
			IntPtr wRB = GetHWndFromScreenPos( new POINT( r, b ) );

			//4隅と同じか
			if( IntPtr.Zero != wLT && wLT == wRT && wRT == wLB && wLB == wRB )
			{
				DockStart( wLT );
			}
			else
			{
				DockStop();
			}
		}

		//ドッキング開始
		private void DockStart( IntPtr newWHND )
		{
			RECT rect = new RECT();
			GetWindowRect( newWHND, out rect );

			// Margins and the last rectangle are refreshed before the same-window check, so a
			// mouse-up after moving the view within its target keeps the new offset.
			相対位置計算();
			前回の位置 = rect;

			if( newWHND == this.dockWHND )
			{
				return;
			}

			// Must run while dockWHND still holds the old handle, since DockStop returns early on
			// zero.
			DockStop();

			dockWHND = newWHND;

			if( dockTimer == null )
			{
				dockTimer = new TimerExeonce( DockTick, 100 );
			}

			View.FlowMessage( "ドッキング開始" );

			void 相対位置計算()
			{
				相対.top = (int)View.Top - rect.top;
				相対.left = (int)View.Left - rect.left;
				相対.bottom = rect.bottom - (int)( View.Top + View.Height );
				相対.right = rect.right - (int)( View.Left + View.Width );
			}
		}
		//ドッキング終了
		private void DockStop()
		{
			if( dockWHND == IntPtr.Zero ) return;

			dockWHND = IntPtr.Zero;

			View.Topmost = true;

			//DockモードOffにしたら停止する
			if( dockTimer != null )
			{
				dockTimer.Dispose();
				dockTimer = null;
			}
			View.FlowMessage( "ドッキング解除" );
		}
		//ドッキング中の定期処理
		private void DockTick()
		{
			if( dockWHND == IntPtr.Zero ) return;

			// Skips ticks while the view's mouse module reports a capture, so the view is not
			// repositioned during it.
			if( View.MouseModule.CaptureType != MouseModule.CaptureTypeEnum.None ) return;

			View.DispatchASync( DockTickInvoke );
		}
		private void DockTickInvoke()
		{
			RECT rect = new RECT();
			bool b = GetWindowRect( dockWHND, out rect );
			if( b == false )
			{
				DockStop();
				View.FlowMessage( "ドッキング対象のウィンドウを見失いました" );
				return;
			}

			//作業中のウィンドウが、変わったら、ドックも最前面になる
			DockTich_ChangeTopLevel();

			//前回の位置と同じか
			if( rect.left == 前回の位置.left && rect.top == 前回の位置.top && rect.right == 前回の位置.right && rect.bottom == 前回の位置.bottom ) return;

			//記録
			前回の位置 = rect;

			//表示位置の変更
			View.Top = rect.top + 相対.top;
			View.Left = rect.left + 相対.left;
			// Target (0,0,800,600) with the view at 20,10 sized 700×500 gives margins left 20, top
			// 10, right 80, bottom 90; if the target moves to (100,50,900,650), the view goes to
			// 120,60 and stays 700×500.
			View.Width = rect.right - rect.left - ( 相対.left + 相対.right );
			View.Height = rect.bottom - rect.top - ( 相対.top + 相対.bottom );
			View.FrameModule.IsShowOne = true;
		}
		private void DockTich_ChangeTopLevel()
		{
			var fwhnd = GetForegroundWindow();
			// The target may be a child window from WindowFromPoint, so its top parent is compared
			// with the foreground window.
			var t = GetTopParent( dockWHND );

			if( fwhnd == t )
			{
				dockIsTop = View.Topmost = true;
			}
			else
			{
				dockIsTop = View.Topmost = false;
			}
		}
		private IntPtr GetHWndFromScreenPos( Point pos )
		{
			return GetHWndFromScreenPos( new POINT( (int)pos.X, (int)pos.Y ) );
		}
		private IntPtr GetHWndFromScreenPos( POINT pos )
		{
			IntPtr myhnd = new System.Windows.Interop.WindowInteropHelper( View ).Handle;
			var w = WindowFromPoint( pos );
			//自分のウィンドウなら、非表示
			if( myhnd == w )
			{
				return IntPtr.Zero;
			}

			return w;
		}
	}
}
