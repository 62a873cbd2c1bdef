namespace PortalComponent
{
	#region "ClientImagesFormatEnum"
	/// <summary>
	/// ClientImagesFormatEnum
	/// </summary>
	public enum ClientImagesFormatEnum
	{
		/// <summary>
		/// gif
		/// </summary>
		gif,
		/// <summary>
		/// jpg
		/// </summary>
		jpg,
		/// <summary>
		/// jpeg
		/// </summary>
		jpeg,
		/// <summary>
		/// bmp
		/// </summary>
		bmp,
		/// <summary>
		/// png
		/// </summary>
		png,
		/// <summary>
		/// wmf
		/// </summary>
		wmf,
		/// <summary>
		/// ico
		/// </summary>
		ico,
		/// <summary>
		/// swf
		/// </summary>
		swf
	}
	#endregion
}
