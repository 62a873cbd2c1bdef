/*
 * Builds the HTML markup for a select list as a string, with its options produced by an
 * IPopulateSelectBoxBase data binder. Render first writes the opening select tag from the trimmed
 * fields. It then hands the post-back value to the binder as the value to select, initializes the
 * binder and appends the options it renders. An optional "*" option with value "0" follows, then
 * the closing tag. The whole element is optionally wrapped by a PortalTableElement.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalInput
{
	/// <summary>
	///		PortalComponent.UI.PortalInput.PortalSelectBox
	/// </summary>
	public class PortalSelectBox : PortalComponentBase
	{
		private string mName = "";
		/// <summary>
		///		名称，必填，将被作为控件ID的一部分 + select
		/// </summary>
		public string Name
		{
			get { return this.mName; }		
			set { this.mName = value; }		
		}

		private string mWidth = "";
		/// <summary>
		///		文本框宽度，必填
		/// </summary>
		public string Width
		{
			get { return this.mWidth; }		
			set { this.mWidth = value; }		
		}

		private string mClientSideEvent = "";
		/// <summary>
		///		选填，客户端事件处理脚本，如：onchange='javascript:self.document.forms[0].submit();'
		/// </summary>
		public string ClientSideEvent
		{
			get { return this.mClientSideEvent; }		
			set { this.mClientSideEvent = value; }		
		}

		private string mMiscProperty = "";
		/// <summary>
		///		选填，其他属性
		/// </summary>
		public string MiscProperty
		{
			get { return this.mMiscProperty; }		
			set { this.mMiscProperty = value; }		
		}

		private bool mWildCard = false;
		/// <summary>
		///		选填，是否输出 * 作为最后一个选项
		/// </summary>
		public bool WildCard
		{
			get { return this.mWildCard; }		
			set { this.mWildCard = value; }		
		}

		private PortalTableElement mPortalTableElement = null;
		/// <summary>
		///		选填，PortalTableElement部分
		/// </summary>
		public PortalTableElement PortalTableElement
		{
			get { return this.mPortalTableElement; }		
			set { this.mPortalTableElement = value; }		
		}

		private IPopulateSelectBoxBase mDataBind = null;
		/// <summary>
		///		必填，PortalDataBind部分
		/// </summary>
		public IPopulateSelectBoxBase DataBind
		{
			get { return this.mDataBind; }		
			set { this.mDataBind = value; }		
		}

		private string mPostBackValue = "";
		/// <summary>
		///		选填，临时变量，用于回填
		/// </summary>
		public string PostBackValue
		{
			get { return this.mPostBackValue; }		
			set { this.mPostBackValue = value; }		
		}

		/// <summary>
		///		 客户端ID
		/// </summary>
		public string ClientSideName
		{
			// Matches the name and id attributes that Render writes, e.g. a Name of "city" gives
			// "selectcity". It reads the untrimmed stored name.
			get { return string.Format("select{0}", this.mName); }
		}

		/// <summary>
		/// Render dereferences DataBind without a check, so a box built with this constructor must
		/// have DataBind assigned before rendering or a NullReferenceException is thrown.
		/// </summary>
		public PortalSelectBox() : base() {}

		/// <summary>
		/// Every other constructor chains down to this one, so Name, Width and the data binder are
		/// always set before the overload-specific fields.
		/// </summary>
		public PortalSelectBox(string pName, string pWidth, IPopulateSelectBoxBase pDataBind) : base()
		{
			this.mName = pName;
			this.mWidth = pWidth;
			this.mDataBind = pDataBind;
		}

		public PortalSelectBox(string pName, string pWidth, bool pWildCard, IPopulateSelectBoxBase pDataBind) : this(pName, pWidth, pDataBind)
		{
			this.mWildCard = pWildCard;
		}

		public PortalSelectBox(string pName, string pWidth, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind) : this(pName, pWidth, pDataBind)
		{
			this.mPortalTableElement = pPortalTableElement;
		}

		public PortalSelectBox(string pName, string pWidth, IPopulateSelectBoxBase pDataBind, string pPostBackValue) : this(pName, pWidth, pDataBind)
		{
			this.mPostBackValue = pPostBackValue;
		}

		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, IPopulateSelectBoxBase pDataBind) : this(pName, pWidth, pDataBind)
		{
			this.mClientSideEvent = pClientSideEvent;
		}

		public PortalSelectBox(string pName, string pWidth, bool pWildCard, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind) : this(pName, pWidth, pPortalTableElement, pDataBind)
		{
			this.mWildCard = pWildCard;
		}

		public PortalSelectBox(string pName, string pWidth, bool pWildCard, IPopulateSelectBoxBase pDataBind, string pPostBackValue) : this(pName, pWidth, pDataBind, pPostBackValue)
		{
			this.mWildCard = pWildCard;
		}

		public PortalSelectBox(string pName, string pWidth, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind, string pPostBackValue) : this(pName, pWidth, pPortalTableElement, pDataBind)
		{
			this.mPostBackValue = pPostBackValue;
		}

		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, IPopulateSelectBoxBase pDataBind) : this(pName, pWidth, pDataBind)
		{
			this.mClientSideEvent = pClientSideEvent;
			this.mMiscProperty = pMiscProperty;
		}

		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, bool pWildCard, IPopulateSelectBoxBase pDataBind) : this(pName, pWidth, pWildCard, pDataBind)
		{
			this.mClientSideEvent = pClientSideEvent;
			this.mMiscProperty = pMiscProperty;
		}

		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind) : this(pName, pWidth, pPortalTableElement, pDataBind)
		{
			this.mClientSideEvent = pClientSideEvent;
			this.mMiscProperty = pMiscProperty;
		}

		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, IPopulateSelectBoxBase pDataBind, string pPostBackValue) : this(pName, pWidth, pDataBind, pPostBackValue)
		{
			this.mClientSideEvent = pClientSideEvent;
			this.mMiscProperty = pMiscProperty;
		}

		public PortalSelectBox(string pName, string pWidth, bool pWildCard, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind, string pPostBackValue) : this(pName, pWidth, pPortalTableElement, pDataBind, pPostBackValue)
		{
			this.mWildCard = pWildCard;
		}

		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, bool pWildCard, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind) : this(pName, pWidth, pWildCard, pPortalTableElement, pDataBind)
		{
			this.mClientSideEvent = pClientSideEvent;
			this.mMiscProperty = pMiscProperty;
		}

		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, bool pWildCard, IPopulateSelectBoxBase pDataBind, string pPostBackValue) : this(pName, pWidth, pWildCard, pDataBind, pPostBackValue)
		{
			this.mClientSideEvent = pClientSideEvent;
			this.mMiscProperty = pMiscProperty;
		}

		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind, string pPostBackValue) : this(pName, pWidth, pPortalTableElement, pDataBind, pPostBackValue)
		{
			this.mClientSideEvent = pClientSideEvent;
			this.mMiscProperty = pMiscProperty;
		}

		/// <summary>
		/// Chains through the wildcard, table-element and post-back overloads, then adds the event
		/// script and extra attributes.
		/// </summary>
		public PortalSelectBox(string pName, string pWidth, string pClientSideEvent, string pMiscProperty, bool pWildCard, PortalTableElement pPortalTableElement, IPopulateSelectBoxBase pDataBind, string pPostBackValue) : this(pName, pWidth, pWildCard, pPortalTableElement, pDataBind, pPostBackValue)
		{
			this.mClientSideEvent = pClientSideEvent;
			this.mMiscProperty = pMiscProperty;
		}

		/// <summary>
		/// The checkbox argument may be null, in which case no click handler is emitted.
		/// </summary>
		public string Render(PortalCheckBox pCheckBox2AutoCheck)
		{
			StringBuilder BufferFinal = new StringBuilder("");
			StringBuilder BufferOriginal = new StringBuilder("");
			string tWidth = "";
			string tOnKeyDown = "";
			string tCheckBox2AutoCheck = "";
			string tWildCard = "";
			
			// Trimming overwrites the stored fields, and these four must not be null when Render
			// runs.
			this.mName = this.mName.Trim();
			this.mWidth = this.mWidth.Trim();
			this.mClientSideEvent = this.mClientSideEvent.Trim();
			this.mMiscProperty = this.mMiscProperty.Trim();
			// The post-back value goes through CommonHelper.ReplaceNullString with "0" as its
			// second argument before trimming. The trimmed result is what the binder and the
			// wildcard option compare against.
			this.mPostBackValue = CommonHelper.ReplaceNullString(this.mPostBackValue, "0").Trim();

			// An empty Width emits no style attribute; "200px" gives style='width:200px'.
			if(this.mWidth.Length != 0)
				tWidth = string.Format("style='width:{0}'", this.mWidth);
			// Unlike the password box, the select always gets the false variant of the keydown
			// handler; there is no setting for it.
			tOnKeyDown = "onkeydown='javascript:return CharactorNumberInputValidate(event,false)'";
			// A select uses onclick where the password box uses onkeyup. The checkbox's
			// ClientSideName is inserted as a bare script identifier.
			if (pCheckBox2AutoCheck != null)
				tCheckBox2AutoCheck = string.Format("onclick='javascript:CheckBoxAutoCheck({0},this)'", pCheckBox2AutoCheck.ClientSideName);
	
			// The opening tag ends with a newline so the binder's options start on their own line.
			BufferOriginal.AppendFormat("<select name='select{0}' id='select{0}' {1} {2} {3} {4} {5}>\n"
				, this.mName			// 0
				, tWidth				// 1
				, this.mClientSideEvent	// 2
				, this.mMiscProperty	// 3
				, tOnKeyDown			// 4
				, tCheckBox2AutoCheck	// 5
			);

			// ToBeSelected must be assigned before StoredProcedureInitialization and Render, so
			// the options the binder produces can reflect the post-back value. Each call to Render
			// runs the initialization again.
			this.mDataBind.ToBeSelected = this.mPostBackValue;
			this.mDataBind.StoredProcedureInitialization();
			BufferOriginal.Append(this.mDataBind.Render());

			// The wildcard option is appended after the data options, so it is always last. It
			// is marked selected when the refilled value is "0".
			if(this.mWildCard)
				tWildCard = string.Format("<option value='0'{0}>*</option>", this.mPostBackValue == "0" ? " selected" : "");
			// Always closes the select; with WildCard off, the slot is empty and only the newline
			// and closing tag are appended.
			BufferOriginal.AppendFormat("{0}\n</select>", tWildCard);				
				
			// The wrapper receives the full select element, including its options and closing tag.
			if(this.mPortalTableElement != null)
				BufferFinal.Append(this.mPortalTableElement.Render(BufferOriginal.ToString()));
			else
				BufferFinal.Append(BufferOriginal.ToString());
			
			return(BufferFinal.ToString());
		}
	}
}
