namespace PortalComponent
{
	#region "LightboxTypeEnum"
	/// <summary>
	/// LightboxTypeEnum
	/// </summary>
	public enum LightboxTypeEnum
	{
		/// <summary>
		/// Wait
		/// </summary>
		Wait,
		/// <summary>
		/// Error
		/// </summary>
		Error,
		/// <summary>
		/// Exclaim
		/// </summary>
		Exclaim,
		/// <summary>
		/// Success
		/// </summary>
		Success,
		/// <summary>
		/// Login
		/// </summary>
		Login,
		/// <summary>
		/// Notification
		/// </summary>
		Notification,
		/// <summary>
		/// iFrame
		/// </summary>
		iFrame
	}
	#endregion
}
