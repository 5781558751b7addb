namespace NicoHeehaw.View.Live.SubModule
{
	/// <summary>
	/// スレ移動の基底
	/// </summary>
	class LiveThreadChange
	{
	}
}
