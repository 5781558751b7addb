/*
 * Serializable data-contract class whose only member is an empty constructor.
 */
namespace NicoHeehaw.Framework.Manager.Setting {
	using System.Runtime.Serialization;
	
	/// <summary>
	/// TV番組を管理するクラス
	/// </summary>
	[DataContractAttribute()]
	public class TVChannel {
		public TVChannel() {
		}
	}
}
