/*
 * Holds the persisted settings as data-contract view models and brings each new or loaded instance
 * up to date with a defaults pass, run one version step at a time. SettingBase keeps one flag per
 * step. On construction and after deserialization it runs, in ascending order, each step whose
 * flag is false, setting the flag first; these steps sit between the SetBefore and SetAfter hooks.
 * NicoHeehaw fills its own properties and its Main and Niconico children in those steps, clamps
 * timing and count values to fixed ranges, and repairs some values in SetAfter. Setters raise
 * PropertyChanged through ViewModel so bound views follow edits.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NicoHeehaw.Framework.Manager.Setting
{
    /// <summary>
    /// Example: a fresh instance has every flag false and runs all six steps. An instance loaded
    /// from data saved after the 070 step has Version000 through Version070 true. Only Set080 and
    /// Set090 then add their defaults, and earlier stored values are kept.
    /// </summary>
    [DataContract]
    public class SettingBase : ViewModel, IDeserializationCallback
    {
        [DataMember]
        public bool Version000 { get; set; }
        [DataMember]
        public bool Version050 { get; set; }
        [DataMember]
        public bool Version060 { get; set; }
        [DataMember]
        public bool Version070 { get; set; }
        [DataMember]
        public bool Version080 { get; set; }
        [DataMember]
        public bool Version090 { get; set; }

        /// <summary>
        /// A new object runs the full pass here. The overrides run before any derived constructor
        /// body, so they must not depend on state a derived constructor sets.
        /// </summary>
        public SettingBase()
        {
            DeserializeEvent();
        }
        /// <summary>
        /// Repeats the pass after a serializer has filled the members, so the stored flags decide
        /// which steps still run.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object obj)
        {
            DeserializeEvent();
        }
        /// <summary>
        /// Steps run in version order because later ones write into objects created earlier, such
        /// as Niconico from Set000. Each flag is set before its step runs, so a step that throws
        /// still has its flag left true.
        /// </summary>
        private void DeserializeEvent()
        {
            SetBefore();
            if (!Version000) { Version000 = true; Set000(); }
            if (!Version050) { Version050 = true; Set050(); }
            if (!Version060) { Version060 = true; Set060(); }
            if (!Version070) { Version070 = true; Set070(); }
            if (!Version080) { Version080 = true; Set080(); }
            if (!Version090) { Version090 = true; Set090(); }
            SetAfter();
        }
        /// <summary>
        /// SetBefore and SetAfter run on every pass, whatever the flags say, so SetAfter is where
        /// rules that must hold after every load are enforced.
        /// </summary>
        protected virtual void SetBefore() { }
        protected virtual void SetAfter() { }
        protected virtual void Set000() { }
        protected virtual void Set050() { }
        protected virtual void Set060() { }
        protected virtual void Set070() { }
        protected virtual void Set080() { }
        protected virtual void Set090() { }
    }

    #region Setting

    //Nicoheehawの設定
    [DataContract]
    public class NicoHeehaw : SettingBase
    {
        #region System プロパティ、一回だけ動くかな
        /// <summary>
        /// Set060 and Set070 set this back to false, as does SetAfter when Main or Niconico is
        /// null. Nothing in this class sets it to true.
        /// </summary>
        bool _xmlreseted;
        [DataMember]
        public bool XmlReseted
        {
            get { return _xmlreseted; }
            set
            {
                if (_xmlreseted == value) return;
                _xmlreseted = value;
                OnPropertyChanged("XmlReseted");
            }
        }
        /// <summary>
        /// Created in Set000. Later steps and SetAfter dereference Niconico, and SetAfter
        /// dereferences Main, so both must exist by then.
        /// </summary>
        Main _main;
        [DataMember]
        public Main Main
        {
            get { return _main; }
            set
            {
                if (_main == value) return;
                _main = value;
                OnPropertyChanged("Main");
            }
        }
        Niconico _niconico;
        [DataMember]
        public Niconico Niconico
        {
            get { return _niconico; }
            set
            {
                if (_niconico == value) return;
                _niconico = value;
                OnPropertyChanged("Niconico");
            }
        }
        #endregion

        #region プロキシ設定
        string _proxyhost;
        [DataMember]
        public string ProxyHost
        {
            get { return _proxyhost; }
            set
            {
                if (_proxyhost == value) return;
                _proxyhost = value;
                OnPropertyChanged("ProxyHost");
            }
        }
        int _proxyport;
        [DataMember]
        public int ProxyPort
        {
            get { return _proxyport; }
            set
            {
                if (_proxyport == value) return;
                _proxyport = value;
                OnPropertyChanged("ProxyPort");
            }
        }

        #endregion

        #region 実況スレ処理
        /// <remarks>
        /// <![CDATA[
        ///   0000.0060
        /// ]]>
        /// </remarks>
        int _livereloadtime;
        [DataMember]
        public int LiveReloadTime
        {
            get { return _livereloadtime; }
            set
            {
                // Clamps the value into LiveReloadTime_Min..LiveReloadTime_Max: 2000 is stored as
                // 4000 and 45000 as 30000. Unlike the plain setters, this one raises
                // PropertyChanged even when the value is unchanged.
                _livereloadtime = value < LiveReloadTime_Min ? LiveReloadTime_Min : LiveReloadTime_Max < value ? LiveReloadTime_Max : value;
                OnPropertyChanged("LiveReloadTime");
            }
        }
        public int LiveReloadTime_Min { get { return 4000; /*秒*/} }
        public int LiveReloadTime_Max { get { return 30000; /*秒*/} }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0060
        /// ]]>
        /// </remarks>
        int _liveminthreadtime;
        [DataMember]
        public int LiveMinThreadTime
        {
            get { return _liveminthreadtime; }
            set
            {
                // Uses the same clamp and the same 4000..30000 range as LiveReloadTime.
                _liveminthreadtime = value < LiveMinThreadTime_Min ? LiveMinThreadTime_Min : LiveMinThreadTime_Max < value ? LiveMinThreadTime_Max : value;
                OnPropertyChanged("LiveMinThreadTime");
            }
        }
        public int LiveMinThreadTime_Min { get { return 4000; /*秒*/} }
        public int LiveMinThreadTime_Max { get { return 30000; /*秒*/} }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0060
        /// ]]>
        /// </remarks>
        int _livemaxthreadtime;
        [DataMember]
        public int LiveMaxThreadTime
        {
            get { return _livemaxthreadtime; }
            set
            {
                // Clamps to 30000..60000, so this value can never fall below the largest allowed
                // LiveMinThreadTime.
                _livemaxthreadtime = value < LiveMaxThreadTime_Min ? LiveMaxThreadTime_Min : LiveMaxThreadTime_Max < value ? LiveMaxThreadTime_Max : value;
                OnPropertyChanged("LiveMaxThreadTime");
            }
        }
        public int LiveMaxThreadTime_Min { get { return 30000; /*秒*/} }
        public int LiveMaxThreadTime_Max { get { return 60000; /*秒*/} }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0070
        /// ]]>
        /// </remarks>
        int _livethreadmax;
        [DataMember]
        public int LiveThreadMax
        {
            get { return _livethreadmax; }
            set
            {
                // Clamps to 1..10: 0 becomes 1 and 12 becomes 10. Set080 stores 5.
                _livethreadmax = value < LiveThreadMax_Min ? LiveThreadMax_Min : LiveThreadMax_Max < value ? LiveThreadMax_Max : value;
                OnPropertyChanged("LiveThreadMax");
            }
        }
        public int LiveThreadMax_Min { get { return 1; } }
        public int LiveThreadMax_Max { get { return 10; } }
        #endregion

        #region (2)画像関連
        /// <remarks>
        /// <![CDATA[
        ///   0000.0090
        /// ]]>
        /// </remarks>
        int _imagetime;
        [DataMember]
        public int ImageTime
        {
            get { return _imagetime; }
            set
            {
                // Clamps to 3000..60000 and always notifies, like the other clamped setters.
                _imagetime = value < ImageTime_Min ? ImageTime_Min : ImageTime_Max < value ? ImageTime_Max : value;
                OnPropertyChanged("ImageTime");
            }
        }
        public int ImageTime_Min { get { return 3000; /*秒*/} }
        public int ImageTime_Max { get { return 60000; /*秒*/} }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0090
        /// ]]>
        /// </remarks>
        bool _imageenable;
        [DataMember]
        public bool ImageEnable
        {
            get { return _imageenable; }
            set
            {
                if (_imageenable == value) return;
                _imageenable = value;
                OnPropertyChanged("ImageEnable");
            }
        }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0090
        /// ]]>
        /// </remarks>
        int _imagecachetime;
        [DataMember]
        public int ImageCacheTime
        {
            get { return _imagecachetime; }
            set
            {
                // Has no bounds, unlike ImageTime. Set090 stores 0.
                if (_imagecachetime == value) return;
                _imagecachetime = value;
                OnPropertyChanged("ImageCacheTime");
            }
        }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0090
        /// ]]>
        /// </remarks>
        string _imagefolderpath;
        [DataMember]
        public string ImageFolderPath
        {
            get { return _imagefolderpath; }
            set
            {
                if (_imagefolderpath == value) return;
                _imagefolderpath = value;
                OnPropertyChanged("ImageFolderPath");
            }
        }
        #endregion

        #region (3)書き込み関連
        /// <remarks>
        /// <![CDATA[
        ///   0000.0090
        /// ]]>
        /// </remarks>
        string _kakikomail;
        [DataMember]
        public string KakikoMail
        {
            get { return _kakikomail; }
            set
            {
                if (_kakikomail == value) return;
                _kakikomail = value;
                OnPropertyChanged("KakikoMail");
            }
        }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0090
        /// ]]>
        /// </remarks>
        string _kakikoname;
        [DataMember]
        public string KakikoName
        {
            get { return _kakikoname; }
            set
            {
                if (_kakikoname == value) return;
                _kakikoname = value;
                OnPropertyChanged("KakikoName");
            }
        }

        #endregion        

        #region (5)取得し続けるかな
        /// <remarks>
        /// <![CDATA[
        ///   0000.0070
        /// ]]>
        /// </remarks>
        bool _adthreadignore;
        [DataMember]
        public bool AdThreadIgnore
        {
            get { return _adthreadignore; }
            set
            {
                if (_adthreadignore == value) return;
                _adthreadignore = value;
                OnPropertyChanged("AdThreadIgnore");
            }
        }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0080
        /// ]]>
        /// </remarks>
        bool _ruijiidou;
        [DataMember]
        public bool RuijiIdou
        {
            get { return _ruijiidou; }
            set
            {
                if (_ruijiidou == value) return;
                _ruijiidou = value;
                OnPropertyChanged("RuijiIdou");
            }
        }
        /// <remarks>
        /// <![CDATA[
        ///   0000.0080
        /// ]]>
        /// </remarks>
        bool _ikioiidou;
        [DataMember]
        public bool IkioiIdou
        {
            get { return _ikioiidou; }
            set
            {
                if (_ikioiidou == value) return;
                _ikioiidou = value;
                OnPropertyChanged("IkioiIdou");
            }
        }
        #endregion
        protected override void SetBefore()
        {

        }
        /// <summary>
        /// Runs first and creates the Main and Niconico objects that every later step writes into.
        /// </summary>
        protected override void Set000()
        {
            Main = new Main();
            Main.Window = new Rectangle(100, 100, 600, 600);
            Main.DirectUrl = "";
            Main.ChFilter = "番組ch BS実況 ニュース実況";

            Niconico = new Niconico();
            Niconico.Window = new Rectangle(100, 100, 600, 200);
        }
        protected override void Set050()
        {

            ProxyHost = "";
            ProxyPort = 0;

            Niconico.Overflow_Mojisuu = 30;
            Niconico.Overflow_AAEnable = true;
        }
        protected override void Set060()
        {

            XmlReseted = false;
            // These go through the clamping setters, so the stored value is the clamped result of
            // what 秒 returns, not necessarily that value itself.
            LiveReloadTime = 3.秒();
            LiveMinThreadTime = 3.秒();
            LiveMaxThreadTime = 60.秒();

            Niconico.Overflow_MojiTime = 10.秒();

            Niconico.ShowKakiko = true;
            Niconico.ShowViewFlow = true;
            Niconico.ShowViewOneList = false;
            Niconico.ShowViewList = false;

        }
        protected override void Set070()
        {
            // Data saved before this step therefore has XmlReseted set back to false once more on
            // load.
            XmlReseted = false;
            AdThreadIgnore = true;
            Niconico.TitleFmt = "%t(%c) %rs/%ds秒";
            Niconico.ShowRefRes = true;

            Niconico.Overflow_FontFamily = "ＭＳ Ｐゴシック";
            Niconico.Overflow_FontSize = 40;
            Niconico.Overflow_FontBold = true;

            Niconico.List_MojiTime = 30.秒();
            Niconico.List_FontFamily = "ＭＳ Ｐゴシック";
            Niconico.List_FontSize = 40;
            Niconico.List_FontBold = true;

        }
        protected override void Set080()
        {
            // ShowViewNone joins the three view toggles set in Set060. SetAfter checks all four.
            Niconico.ShowViewNone = false;
            RuijiIdou = true;
            IkioiIdou = false;
            LiveThreadMax = 5;
        }
        protected override void Set090()
        {
            ImageEnable = true;
            ImageTime = 10.秒();
            ImageCacheTime = 0;
            ImageFolderPath = "Image";
            KakikoName = "";
            KakikoMail = "sage";
        }
        protected override void SetAfter()
        {
            // Runs on every load: the folder name is restored whenever Extensions.NoneValue
            // returns true for the stored path.
            if (Extensions.NoneValue(ImageFolderPath))
            {
                ImageFolderPath = "Image";
            }
            // These two defaults are overwritten on every load, so stored values never survive.
            // They match the initial ChFilter from Set000 and TitleFmt from Set070.
            Main.ChFilterDefault = "番組ch BS実況 ニュース実況";
            Niconico.TitleFmtDefault = "%t(%c) %rs/%ds秒";
            // If all four view toggles are off, ShowViewFlow is turned back on, so at least one
            // view is on after loading.
            if(!Niconico.ShowViewFlow && !Niconico.ShowViewOneList && !Niconico.ShowViewList && !Niconico.ShowViewNone)
            {
                Niconico.ShowViewFlow = true;
            }
            if (Main == null) { XmlReseted = false; }
            if (Niconico == null) { XmlReseted = false; }
        }
    }


    /// <summary>
    /// Holds the main-window settings as a serializable child. Each setter raises PropertyChanged
    /// only when the new value differs from the current one.
    /// </summary>
    [DataContract]
    public class Main : ViewModel
    {
        Rectangle _window;
        [DataMember]
        public Rectangle Window
        {
            get { return _window; }
            set
            {
                if (_window == value) return;
                _window = value;
                OnPropertyChanged("Window");
            }
        }
        string _directurl;
        [DataMember]
        public string DirectUrl
        {
            get { return _directurl; }
            set
            {
                if (_directurl == value) return;
                _directurl = value;
                OnPropertyChanged("DirectUrl");
            }
        }
        string _chfilter;
        [DataMember]
        public string ChFilter
        {
            get { return _chfilter; }
            set
            {
                if (_chfilter == value) return;
                _chfilter = value;
                OnPropertyChanged("ChFilter");
            }
        }
        string _chfilterdefault;
        [DataMember]
        public string ChFilterDefault
        {
            get { return _chfilterdefault; }
            set
            {
                if (_chfilterdefault == value) return;
                _chfilterdefault = value;
                OnPropertyChanged("ChFilterDefault");
            }
        }
    }
    /// <summary>
    /// Uses the same versioned pass but overrides no steps, so the pass only sets its six flags.
    /// Items stays null until it is assigned or filled from stored data.
    /// </summary>
    [DataContract]
    public class Cookies : SettingBase
    {
        [DataMember]
        public Dictionary<string, List<System.Net.Cookie>> Items { get; set; }
    }
    #endregion
}
