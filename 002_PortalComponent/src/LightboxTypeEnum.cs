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
		iFrame,
		Alert,
		BlackImageTooltip,
		BoxBlank,
		BoxError,
		BoxInfo,
		Chooser,
		Competent,
		Confirm,
		Debug,
		Done,
		Edit,
		Empty,
		Enquiry,
		ErrorMessage,
		ErrorReport,
		Image,
		Info,
		Information,
		Message,
		MessageBox,
		MessageOrigin,
		None,
		NormalWithCookie,
		Permanent,
		ResourceMove,
		Waiting,
		Warn,
		WarningMessage
	}
	#endregion
}
