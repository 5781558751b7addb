/*
 * Tab showing the したらば and YY boards saved in history. Select reloads it every time, and UnSelect
 * does nothing. Refresh, inside the delegate passed to ThreadPool, turns each saved board into a
 * BbsThreadItem carrying its No, title and URL. On an exception, the title gets an error suffix
 * and the list is cleared.
 */
using System;
using NicoHeehaw.Framework;
using System.Windows.Media;
using System.Linq;
using Bbs;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Manager.Setting;

namespace NicoHeehaw.ViewModel.Main
{
    public class LivedoorTabPart : TabPart
    {
        public LivedoorTabPart()
            : base()
        {
            this.Title = "したらば＆YY";
            this.Enabled = true;
            this.Selected = false;
            this.ForeColor = new SolidColorBrush(Colors.Black);
            this.CloseVisible = System.Windows.Visibility.Hidden;
        }

        public override void Select()
        {
            this.Refresh();
        }

        public override void UnSelect()
        {
        }

        public override void Refresh()
        {
            this.ThreadPool(state =>
            {
                try 
                {
                    this.Selected = true;
                    this.ItemSource = null;

                    // Select is deferred, so the items are built when the list is enumerated, not
                    // inside this try block.
                    var items = SettingManager.History.GetLivedoorYYBoardList()
                                                 .Select(x => { return new BbsThreadItem() {No=x.No, Text = x.Title, Url = x.Url}; });

                    this.Title = "したらば＆YY";
                    this.ItemSource = items;
                }
                catch (Exception) {
                    this.Title = "したらば＆YY(エラー)";
                    this.ItemSource = null;
                }
            });
        }

    }
}
