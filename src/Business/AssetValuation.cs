using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IAssetValuation
	/// <summary>
	/// An asset's valuation in one book; the module's local strings are loaded through it.
	/// </summary>
	public interface IAssetValuation : IComponent
	{
	}
	#endregion

	#region AssetValuation
	/// <summary>
	/// Component AssetValuation.
	/// </summary>
	public class AssetValuation : BusinessComponent, IAssetValuation
	{
	}
	#endregion
}
