/*
 * Moves and resizes a NiconicoView with the mouse. Load subscribes four handlers to the view and
 * Unload removes them. On a left press, 状態取得 sorts the pointer into one of eight edge or corner
 * zones, or the interior for dragging, and the view captures the mouse. Each later move with the
 * left button held applies the screen-coordinate change since the last event to Left, Top, Width
 * and Height. A right press released at a different point passes the release point to
 * DockModule.ChallengeDock. A double-click closes the view and opens the board URL in ArgParent.
 */
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Utility;
using System.Windows;
using NicoHeehaw.ViewModel;

namespace NicoHeehaw.View.Niconico
{
    public class MouseModule : IModule
    {
        //Windowサイズ変更
        public CaptureTypeEnum CaptureType = CaptureTypeEnum.None;
        NiconicoView View;
        /// <summary>
        /// Kept in screen coordinates so that the changes stay correct while the window itself
        /// moves under the pointer.
        /// </summary>
        Point oldMousePos;
        public enum CaptureTypeEnum
        {
            None,
            DragAndDrop,
            ResizeTop,
            ResizeTopLeft,
            ResizeTopRight,
            ResizeBottom,
            ResizeBottomLeft,
            ResizeBottomRight,
            ResizeRight,
            ResizeLeft,
            WindowCapture,
        }

        public MouseModule(NiconicoView view)
        {
            this.View = view;
        }

        public void Load()
        {
            View.MouseDown += マウスダウン;
            View.MouseMove += マウス移動;
            View.MouseUp += マウスアップ;
            View.MouseDoubleClick += マウスダブルクリック;
        }

        public void Unload()
        {
            View.MouseDown -= マウスダウン;
            View.MouseMove -= マウス移動;
            View.MouseUp -= マウスアップ;
            View.MouseDoubleClick -= マウスダブルクリック;
        }

        private void マウスダウン(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    CaptureType = 状態取得();

                    oldMousePos = View.PointToScreen(System.Windows.Input.Mouse.GetPosition(View));

                    // Capturing keeps moves and the release arriving here even if the pointer
                    // leaves the window during a fast drag.
                    View.CaptureMouse();
                }
                else if (e.RightButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    // A right press only records the start point. Moves with the left button up
                    // only change the cursor, so the window stays still while the right button is
                    // held.
                    CaptureType = CaptureTypeEnum.WindowCapture;

                    oldMousePos = View.PointToScreen(System.Windows.Input.Mouse.GetPosition(View));

                    View.CaptureMouse();
                }
            }
            catch { }
        }

        private void マウス移動(object sender, System.Windows.Input.MouseEventArgs e)
        {
            //マウス移動 - カーソル変更
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
            {
                // With the left button up, the cursor is updated to show which zone the pointer is
                // over.
                マウス移動_カーソル変更();
                return;
            }

            //マウス移動 - ウィンドウ変更
            マウス移動_ウィンドウ変更();
        }

        private void マウスアップ(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Every release clears CaptureType and releases the capture, except when nothing was
            // captured.
            switch (CaptureType)
            {
                case CaptureTypeEnum.None:
                    break;
                case CaptureTypeEnum.WindowCapture:
                    {
                        CaptureType = CaptureTypeEnum.None;
                        View.ReleaseMouseCapture();

                        //右クリックウィンドウキャプチャー
                        Point nowMousePos = View.PointToScreen(System.Windows.Input.Mouse.GetPosition(View));
                        // The points are compared exactly, so a right click without any movement
                        // does nothing.
                        if (oldMousePos != nowMousePos)
                        {
                            //ウィンドウテスト
                            View.DockModule.ChallengeDock(nowMousePos);
                        }
                    }
                    break;
                default:
                    CaptureType = CaptureTypeEnum.None;
                    View.ReleaseMouseCapture();
                    break;
            }
        }

        private void マウスダブルクリック(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Closes the view. When ArgParent is set, the parent is restored and activated, and
            // the board URL derived from the live thread's URL is opened in it.
            View.Close();
            if (View.ArgParent != null)
            {
                View.ArgParent.WindowState = WindowState.Normal;
                View.ArgParent.Activate();
                var url = View.NicoLiveModule.Url;
                var burl = BbsManager.ThreadToBoardUrl(url);
                MainViewModel vm = View.ArgParent.DataContext;
                vm.UrlOpen(burl, "");
            }
        }

        #region マウス移動 - カーソル変更 マウス移動_カーソル変更()
        /// <summary>
        /// Only sets the cursor. 状態取得 never returns None or WindowCapture, so the cursor is always
        /// changed here; diagonal zones on opposite corners share a cursor.
        /// </summary>
        private void マウス移動_カーソル変更()
        {
            var ct = 状態取得();
            switch (ct)
            {
                case CaptureTypeEnum.None:
                    break;
                case CaptureTypeEnum.DragAndDrop:
                    View.Cursor = System.Windows.Input.Cursors.Hand;
                    break;
                case CaptureTypeEnum.ResizeTopLeft:
                    View.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    break;
                case CaptureTypeEnum.ResizeTop:
                    View.Cursor = System.Windows.Input.Cursors.SizeNS;
                    break;
                case CaptureTypeEnum.ResizeTopRight:
                    View.Cursor = System.Windows.Input.Cursors.SizeNESW;
                    break;
                case CaptureTypeEnum.ResizeBottomLeft:
                    View.Cursor = System.Windows.Input.Cursors.SizeNESW;
                    break;
                case CaptureTypeEnum.ResizeBottom:
                    View.Cursor = System.Windows.Input.Cursors.SizeNS;
                    break;
                case CaptureTypeEnum.ResizeBottomRight:
                    View.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    break;
                case CaptureTypeEnum.ResizeLeft:
                    View.Cursor = System.Windows.Input.Cursors.SizeWE;
                    break;
                case CaptureTypeEnum.ResizeRight:
                    View.Cursor = System.Windows.Input.Cursors.SizeWE;
                    break;
            }
        }
        #endregion
        #region マウス移動 - ウィンドウ変更 マウス移動_ウィンドウ変更()
        private void マウス移動_ウィンドウ変更()
        {
            Point p = View.PointToScreen(System.Windows.Input.Mouse.GetPosition(View));
            // Example: a press at screen (500,300) followed by a move to (510,295) gives deltax 10
            // and deltay -5. For ResizeTopLeft, this moves Top up by 5, adds 5 to Height, adds 10
            // to Left and takes 10 from Width.
            var deltax = p.X - oldMousePos.X;
            var deltay = p.Y - oldMousePos.Y;
            // Stored before the zero check, so the next change is always measured from the latest
            // position.
            oldMousePos = p;
            if (deltax == 0 && deltay == 0) { return; }

            //ドラッグ
            if (this.CaptureType == CaptureTypeEnum.DragAndDrop)
            {
                View.Left += deltax;
                View.Top += deltay;
            }

            //Height
            switch (CaptureType)
            {
                case CaptureTypeEnum.ResizeBottom:
                case CaptureTypeEnum.ResizeBottomLeft:
                case CaptureTypeEnum.ResizeBottomRight:
                    View.Height += deltay;
                    break;
                case CaptureTypeEnum.ResizeTop:
                case CaptureTypeEnum.ResizeTopLeft:
                case CaptureTypeEnum.ResizeTopRight:
                    // Top edges move Top and change Height by the opposite amount, so the bottom
                    // edge stays where it is. Left edges do the same with Left and Width.
                    View.Top += deltay;
                    View.Height += -deltay;
                    break;
            }

            //Width
            switch (CaptureType)
            {
                case CaptureTypeEnum.ResizeTopLeft:
                case CaptureTypeEnum.ResizeBottomLeft:
                case CaptureTypeEnum.ResizeLeft:
                    View.Left += deltax;
                    View.Width += -deltax;
                    break;
                case CaptureTypeEnum.ResizeTopRight:
                case CaptureTypeEnum.ResizeBottomRight:
                case CaptureTypeEnum.ResizeRight:
                    View.Width += deltax;
                    break;
            }

            //Frame
            View.FrameModule.IsShowOne = true;
        }
        #endregion

        #region 状態取得 - 状態取得
        /// <summary>
        /// Example for a 400x300 view: (3,150) gives ResizeLeft, (3,2) gives ResizeTopLeft, and
        /// (200,150) gives DragAndDrop. Corners are tested first, so they win over edges.
        /// </summary>
        const double 判定領域 = 7;
        private CaptureTypeEnum 状態取得()
        {
            const double Top = 0;
            const double Left = 0;
            double Width = View.Width;
            double Height = View.Height;

            // The position is relative to the view, which is why Top and Left are the constant 0.
            Point p = System.Windows.Input.Mouse.GetPosition(View);
            bool headX = (p.X < Left + 判定領域);
            bool tailX = (Width - 判定領域 < p.X);
            bool headY = (p.Y < Top + 判定領域);
            bool tailY = (Height - 判定領域 < p.Y);
            if ((headY) && (headX)) { return CaptureTypeEnum.ResizeTopLeft; }
            if ((headY) && (tailX)) { return CaptureTypeEnum.ResizeTopRight; }
            if ((tailY) && (headX)) { return CaptureTypeEnum.ResizeBottomLeft; }
            if ((tailY) && (tailX)) { return CaptureTypeEnum.ResizeBottomRight; }
            if ((headY)) return CaptureTypeEnum.ResizeTop;
            if ((tailY)) return CaptureTypeEnum.ResizeBottom;
            if ((headX)) return CaptureTypeEnum.ResizeLeft;
            if ((tailX)) return CaptureTypeEnum.ResizeRight;
            return CaptureTypeEnum.DragAndDrop;
        }
        #endregion
    }
}
