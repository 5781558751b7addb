/*
 * Serves as the base class for bindable settings and view models. It raises property-change
 * notifications by name and offers a check, compiled only under DEBUG, that a name matches a real
 * property.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace NicoHeehaw.Framework
{
    /// <summary>
    /// ビューとモデルの仲介
    /// </summary>
    [DataContract]
    public class ViewModel : INotifyPropertyChanged
    {
        #region public event プロパティ変更時に発行    
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The private setter is never called in this class, so the base value stays false, and
        /// VerifyPropertyName throws only if a derived class overrides this getter.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion


        #region protected virtual void OnPropertyChanged ProperyChangedイベントを発行
        /// <summary>
        /// プロパティ変更時に発行
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local first, so a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion

        #region [Conditional] public void VeryfyPropertyName コンパイル属性条件付き
        /// <summary>
        /// コンパイル属性により条件付きメソッドになっている
        /// 
        /// エラー例外
        /// プロパティ名が存在しないときは例外を発行する
        /// デバッグモードの時だけ発行
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Calls to this method are dropped at compile time unless DEBUG is defined. The name
            // is looked up among this instance's TypeDescriptor properties, and an unknown name
            // does nothing unless ThrowOnInvalidPropertyName is true.
            if (TypeDescriptor.GetProperties(this)[propertyName]==null)
            {
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName) throw new Exception(msg);
            }
        }
        #endregion

    }
}
