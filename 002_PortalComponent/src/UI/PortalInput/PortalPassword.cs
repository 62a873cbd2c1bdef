/*
 * Builds the HTML markup for a password input field as a string. Properties or one of the chained
 * constructors fill the fields, and Render trims them, turns the optional ones into attribute
 * fragments and formats them into a single input tag. Every rendered tag gets a focus handler that
 * selects its text and a keydown handler whose flag follows NumberOnly. When a PortalTableElement
 * is set, the finished tag is passed to its Render and that result is returned instead of the bare
 * tag.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalInput
{
	/// <summary>
	///		PortalComponent.UI.PortalInput.PortalPassword
	/// </summary>
	public class PortalPassword : PortalComponentBase
	{
		private string mName = "";
		/// <summary>
		///		名称，必填，将被作为控件ID的一部分 + text（使用PortalValidator验证信息写在此部分中）
		/// </summary>
		public string Name
		{
			get { return this.mName; }		
			set { this.mName = value; }		
		}

		private string mClass = "";
		/// <summary>
		///		CSS类，必填
		/// </summary>
		public string Class
		{
			get { return this.mClass; }		
			set { this.mClass = value; }		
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

		private bool mNumberOnly = false;
		/// <summary>
		///		选填，是否仅输入数字
		/// </summary>
		public bool NumberOnly
		{
			get { return this.mNumberOnly; }		
			set { this.mNumberOnly = value; }		
		}

		private string mClientSideEvent = "";
		/// <summary>
		///		选填，客户端事件处理脚本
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

		private IPortalValidator mPortalValidator = null;
		/// <summary>
		///		选填，客户端验证
		/// </summary>
		public IPortalValidator PortalValidator
		{
			get { return this.mPortalValidator; }		
			set { this.mPortalValidator = value; }		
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
			// Gives the same string that Render writes into the name and id attributes, so script
			// can find the element by it; for example, a Name of "pwd" gives "textpwd". It reads
			// mName as stored, so a Name with surrounding spaces differs from the rendered id
			// until Render has trimmed it.
			get { return string.Format("text{0}", this.mName); }
		}

		/// <summary>
		/// With every field left at its default, Render emits a tag with an empty class, an empty
		/// name suffix and no optional attributes.
		/// </summary>
		public PortalPassword() : base() {}

		public PortalPassword(string pName, string pClass, string pWidth) : base()
		{
			this.mName = pName;
			this.mClass = pClass;
			this.mWidth = pWidth;
		}

		/// <summary>
		/// The overloads all chain back to the three-argument constructor, so Name, Class and Width
		/// are always set first and each overload adds only its extra fields on top.
		/// </summary>
		public PortalPassword(string pName, string pClass, string pWidth, bool pNumberOnly) : this(pName, pClass, pWidth)
		{
			this.mNumberOnly = pNumberOnly;
		}

		public PortalPassword(string pName, string pClass, string pWidth, PortalTableElement pPortalTableElement) : this(pName, pClass, pWidth)
		{
			this.mPortalTableElement = pPortalTableElement;
		}

		public PortalPassword(string pName, string pClass, string pWidth, string pPostBackValue) : this(pName, pClass, pWidth)
		{
			this.mPostBackValue = pPostBackValue;
		}

		public PortalPassword(string pName, string pClass, string pWidth, bool pNumberOnly, PortalTableElement pPortalTableElement) : this(pName, pClass, pWidth, pNumberOnly)
		{
			this.mPortalTableElement = pPortalTableElement;
		}

		public PortalPassword(string pName, string pClass, string pWidth, PortalTableElement pPortalTableElement, string pPostBackValue) : this(pName, pClass, pWidth, pPostBackValue)
		{
			this.mPortalTableElement = pPortalTableElement;
		}

		/// <summary>
		/// The parameter is the concrete PortalValidator type, stored in the IPortalValidator
		/// field.
		/// </summary>
		public PortalPassword(string pName, string pClass, string pWidth, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement, string pPostBackValue) : this(pName, pClass, pWidth, pPortalTableElement, pPostBackValue)
		{
			this.mPortalValidator = pPortalValidator;
		}

		public PortalPassword(string pName, string pClass, string pWidth, bool pNumberOnly, string pPostBackValue) : this(pName, pClass, pWidth, pNumberOnly)
		{
			this.mPostBackValue = pPostBackValue;
		}

		public PortalPassword(string pName, string pClass, string pWidth, string pClientSideEvent, string pPostBackValue) : this(pName, pClass, pWidth, pPostBackValue)
		{
			this.mClientSideEvent = pClientSideEvent;
		}

		public PortalPassword(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pPostBackValue) : this(pName, pClass, pWidth, pClientSideEvent, pPostBackValue)
		{
			this.mNumberOnly = pNumberOnly;
		}

		public PortalPassword(string pName, string pClass, string pWidth, bool pNumberOnly, PortalTableElement pPortalTableElement, string pPostBackValue) : this(pName, pClass, pWidth, pNumberOnly, pPostBackValue)
		{
			this.mPortalTableElement = pPortalTableElement;
		}

		public PortalPassword(string pName, string pClass, string pWidth, string pClientSideEvent, PortalTableElement pPortalTableElement, string pPostBackValue) : this(pName, pClass, pWidth, pClientSideEvent, pPostBackValue)
		{
			this.mPortalTableElement = pPortalTableElement;
		}

		/// <summary>
		/// Chains with an empty post-back value, so this overload never pre-fills the field.
		/// </summary>
		public PortalPassword(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement) : this(pName, pClass, pWidth, pNumberOnly, pClientSideEvent, "")
		{
			this.mMiscProperty = pMiscProperty;
			this.mPortalTableElement = pPortalTableElement;
		}

		public PortalPassword(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, string pPostBackValue) : this(pName, pClass, pWidth, pNumberOnly, pClientSideEvent, pPostBackValue)
		{
			this.mMiscProperty = pMiscProperty;
		}

		public PortalPassword(string pName, string pClass, string pWidth, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, string pPostBackValue) : this(pName, pClass, pWidth, pClientSideEvent, pPortalTableElement, pPostBackValue)
		{
			this.mMiscProperty = pMiscProperty;
		}

		public PortalPassword(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, string pPostBackValue) : this(pName, pClass, pWidth, pClientSideEvent, pMiscProperty, pPortalTableElement, pPostBackValue)
		{
			this.mNumberOnly = pNumberOnly;
		}

		/// <summary>
		/// The checkbox argument may be null, in which case no keyup handler is emitted. The result
		/// is either the bare input tag or that tag wrapped by PortalTableElement.Render.
		/// </summary>
		public string Render(PortalCheckBox pCheckBox2AutoCheck)
		{
			StringBuilder BufferFinal = new StringBuilder("");
			StringBuilder BufferOriginal = new StringBuilder("");
			string tWidth = "";
			string tPostBackValue = "";
			string tNumberOnly = "";
			string tCheckBox2AutoCheck = "";
			
			// Trimming writes back into the fields, so after Render the properties return the
			// trimmed values. Name, Class, Width, ClientSideEvent and MiscProperty must not be
			// null at this point, because Trim is called on them directly.
			this.mName = this.mName.Trim();
			this.mClass = this.mClass.Trim();
			this.mWidth = this.mWidth.Trim();
			this.mClientSideEvent = this.mClientSideEvent.Trim();
			this.mMiscProperty = this.mMiscProperty.Trim();
			// Only the post-back value goes through CommonHelper.ReplaceNullString before
			// trimming; the other fields are trimmed as they are.
			this.mPostBackValue = CommonHelper.ReplaceNullString(this.mPostBackValue).Trim();
			string tPortalValidator = "";
			// The regular expression is inserted between slashes with the g and i flags, and it
			// and TargetName go in verbatim, so the expression must be valid inside a JavaScript
			// regex literal. Only Message is passed through HtmlJavaScriptEscape.
			if(this.mPortalValidator != null)
			{		
				tPortalValidator = string.Format(
					" onblur='javascript:RegularExpressionInputValidate(this,/{0}/gi,\"{1}输入验证失败：{2}\");' ",
					this.mPortalValidator.RegularExpression	,
					this.mPortalValidator.TargetName,
					CommonHelper.HtmlJavaScriptEscape(this.mPortalValidator.Message));
			}
			// An empty Width emits no style attribute, and the format slot stays blank; a Width of
			// "120px" gives style='width:120px'.
			if(this.mWidth.Length != 0)
				tWidth = string.Format("style='width:{0}'", this.mWidth);
			// The post-back value is HTML-escaped before it becomes the value attribute. An empty
			// value emits no value attribute, so the field renders blank.
			if(this.mPostBackValue.Length != 0)
				tPostBackValue = string.Format("value='{0}'", CommonHelper.HtmlEscape(this.mPostBackValue));
			// A keydown handler is always emitted; NumberOnly only changes the boolean passed to
			// it.
			if (this.mNumberOnly)
				tNumberOnly = "onkeydown='javascript:return CharactorNumberInputValidate(event,true)'";
			else
				tNumberOnly = "onkeydown='javascript:return CharactorNumberInputValidate(event,false)'";
			// The checkbox's ClientSideName is inserted as a bare script identifier, not as a
			// quoted string.
			if (pCheckBox2AutoCheck != null)
				tCheckBox2AutoCheck = string.Format("onkeyup='javascript:CheckBoxAutoCheck({0},this)'", pCheckBox2AutoCheck.ClientSideName);
				
			// Empty fragments leave runs of spaces between attributes. ClientSideEvent and
			// MiscProperty are copied in raw, so they must already be well-formed attribute text.
			BufferOriginal.AppendFormat("<input class='{0}' type='password' name='text{1}' id='text{1}' {2} {3} onfocus='javascript:this.select()' {4} {5} {6} {7} {8} />"
				, this.mClass			// 0
				, this.mName			// 1
				, tWidth				// 2
				, this.mClientSideEvent	// 3
				, this.mMiscProperty	// 4
				, tNumberOnly			// 5
				, tCheckBox2AutoCheck	// 6
				, tPostBackValue		// 7
				, tPortalValidator		// 8
			);
			
			// The wrapper receives the complete input tag and decides the final markup.
			if(this.mPortalTableElement != null)
				BufferFinal.Append(this.mPortalTableElement.Render(BufferOriginal.ToString()));
			else
				BufferFinal.Append(BufferOriginal.ToString());
			
			return(BufferFinal.ToString());
		}
	}
}
