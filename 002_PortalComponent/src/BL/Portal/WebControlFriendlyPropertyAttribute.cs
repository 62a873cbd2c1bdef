using System;

namespace PortalComponent.BL.Portal
{
	/// <summary>
	/// Marks a UI property as one a page may set, with its order among such properties.
	/// Nothing reads it at run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class WebControlFriendlyPropertyAttribute : Attribute
	{
		public WebControlFriendlyPropertyAttribute(bool pRequired, int pOrder)
		{
		}
	}
}
