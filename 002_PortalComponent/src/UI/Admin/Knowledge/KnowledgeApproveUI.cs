/*
 * Builds the HTML form an administrator uses to review one knowledge-base entry, and turns the
 * posted form back into stored-procedure parameter values. DataBind loads the entry by
 * mKnowledgeContentID through the KnowledgeApproveSelect procedure and copies it into the public
 * fields. Render writes those fields as a three-column table followed by hidden inputs. On
 * postback, BuildStoredProcedureParameterValues reads the checkboxes, text fields and hidden
 * inputs back into the same fields and returns the values to save. The public fields are the
 * shared state, so Render shows defaults unless DataBind or BuildStoredProcedureParameterValues
 * has filled them first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Net.Mail;
using PortalComponent.BL;
using PortalComponent.UI;
using PortalComponent.UI.PortalInput;
using System.Text;

namespace PortalComponent.UI.Admin.Knowledge
{
	/// <summary>
	/// KnowledgeApproveUI 知识库审核UI类
	/// </summary>
	public class KnowledgeApproveUI : PortalComponentBase
	{
		#region  Member Functions:

		/// <summary>
		/// KnowledgeApproveUI 缺省构造函数
		/// </summary>
		public KnowledgeApproveUI(){}
		/// <summary>
		/// KnowledgeApproveUI 构造函数
		/// </summary>
		public KnowledgeApproveUI(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,int pKnowledgeContentID)
		{
			// UserName, BaseUrl and ThisContextPage are set on the PortalComponentBase members;
			// the content ID given here is the key DataBind passes to the select procedure.
			UserName=pUserName;
			BaseUrl=pBaseUrl;
			ThisContextPage=pThisContextPage;
			this.mClientImagesLogicalPath=pClientImagesLogicalPath;
			this.mKnowledgeContentID=pKnowledgeContentID;
		}	

		#endregion		

		#region  Member Variables:		

		private string mClientImagesLogicalPath="";
		/// <summary>
		/// 获取图形客户端的逻辑路径。
		/// </summary>
		public string ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath=value;}			
		}
		
		/// <summary>
		/// Key of the knowledge content row; DataBind sends it as the KnowledgeContentID parameter,
		/// and it stays 0 until the constructor or the setter assigns it.
		/// </summary>
		private int mKnowledgeContentID=0;
		public int KnowledgeContentID
		{
			get{return mKnowledgeContentID;}
			set{mKnowledgeContentID=value;}
		}
		/// <summary>
		/// Title
		/// </summary>
		public string Title="";		
		/// <summary>
		/// Culture
		/// </summary>
		public string Culture="";		
		/// <summary>
		/// Author
		/// </summary>
		public string Author="";
		/// <summary>
		/// UpdateTime
		/// </summary>
		public string UpdateTime="";
		/// <summary>
		/// Hidden
		/// </summary>
		public bool Hidden=false;		
		/// <summary>
		/// Approved
		/// </summary>
		public int Approved=0;
		/// <summary>
		/// Notify
		/// </summary>
		public int Notify=0;
		/// <summary>
		/// NotifyEmail
		/// </summary>
		public string NotifyEmail="";
		/// <summary>
		/// ApproveMessage
		/// </summary>
		public string ApproveMessage="";
		/// <summary>
		/// ApprovedBy
		/// </summary>
		public string ApprovedBy="";
		/// <summary>
		/// PageDirectoryName
		/// </summary>
		public string PageDirectoryName="";
		/// <summary>
		/// KnowledgeID
		/// </summary>
		public int KnowledgeID=0;

		#endregion

		#region  Render:

		/// <summary>
		/// Render 渲染UI。
		/// </summary>
		public string Render()
		{
			// The catch block below rethrows, so a failure reaches the caller as an exception
			// rather than as an empty string.
			string s="";

			StringBuilder sb=new StringBuilder("");
			try
			{
				// One PortalInput builder is reused for every cell, and its output is appended to
				// sb right after each addition so the cells land in row order.
				PortalComponent.UI.PortalInput.PortalInput pInput=new PortalComponent.UI.PortalInput.PortalInput();

				sb.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");

				//标题
				sb.Append("<tr>\n");
				// The title spans all three columns and is HTML-escaped, as is every data value
				// written into the markup.
				pInput.AddLiteral(
					new PortalComponent.UI.PortalInput.PortalLiteral(CommonHelper.HtmlEscape(this.Title),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridHighlight","100%",3,TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBRL"))
					);
				sb.Append(pInput.Render());
				sb.Append("</tr>\n");

				// Second row holds the approver, author and date, each 33% wide; the border codes
				// BL, B and BR draw the row's outer left and right edges.
				sb.Append("<tr>\n");
				pInput.AddLiteral(
					new PortalComponent.UI.PortalInput.PortalLiteral(
					string.Format("{0}:{1}",CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_ApprovedBy","审核者"),CommonHelper.HtmlEscape(this.ApprovedBy)),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","33%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL"))
					);
				sb.Append(pInput.Render());

				pInput.AddLiteral(
					new PortalComponent.UI.PortalInput.PortalLiteral(
					string.Format("{0}:{1}",CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Author","作者"),CommonHelper.HtmlEscape(this.Author)),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","33%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"B"))		
					);
				sb.Append(pInput.Render());

				pInput.AddLiteral(
					new PortalComponent.UI.PortalInput.PortalLiteral(
					String.Format("{0}:{1}",CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_UpdateTime","日期"),CommonHelper.HtmlEscape(this.UpdateTime)),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","33%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"))		
					);
				sb.Append(pInput.Render());

				sb.Append("</tr>\n");

				// Checkbox state is passed as the string "on" or as empty; Approved must be
				// exactly 1 to render checked, so any other number renders unchecked.
				string checkedApproved="";
				string checkedHidden="";
				if(this.Approved==1)
					checkedApproved="on";
				if(this.Hidden==true)
					checkedHidden="on";

				//隐藏&审核通过&邮件通知作者
				sb.Append("<tr>\n");

				// Each checkbox opens a cell (CellOpen) and the label literal after it closes that
				// cell (CellClose), so the two must stay adjacent and in this order.
				pInput.AddCheckBox(
					new PortalComponent.UI.PortalInput.PortalCheckBox("Hidden","",
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"BL"),checkedHidden)
					);
				sb.Append(pInput.Render());
				pInput.AddLiteral(
					new PortalComponent.UI.PortalInput.PortalLiteral(
					CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_Hidden","隐藏"),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose,"BL"))
					);
				sb.Append(pInput.Render());
			
				pInput.AddCheckBox(
					new PortalComponent.UI.PortalInput.PortalCheckBox("Approved","",
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"B"),checkedApproved)
					);
				sb.Append(pInput.Render());
				pInput.AddLiteral(
					new PortalComponent.UI.PortalInput.PortalLiteral(
					CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_Approved","审核通过"),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose,"B"))
					);
				sb.Append(pInput.Render());

				// The onclick script shows or hides divNotifyEmail, which starts hidden, so the
				// email field appears on the client only while this box is ticked.
				pInput.AddCheckBox(
					new PortalComponent.UI.PortalInput.PortalCheckBox("Notify","","onclick='javascript:if(this.checked==true){document.getElementById(\"divNotifyEmail\").style.display=\"block\";}else{document.getElementById(\"divNotifyEmail\").style.display=\"none\";}'",
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"BR"))
					);
				sb.Append(pInput.Render());
				pInput.AddLiteral(
					new PortalComponent.UI.PortalInput.PortalLiteral(
					CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_Notify","邮件通知作者"),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose,"BR"))
					);
				sb.Append(pInput.Render());

				sb.Append("</tr>\n");


				sb.Append("<tr>\n");
				// Written as raw HTML so the div id matches the script above. The textNotifyEmail
				// name is the one BuildStoredProcedureParameterValues reads, and the field is
				// prefilled with NotifyEmail, which DataBind takes from the AuthorEmail column.
				sb.AppendFormat("<td class='GridNormal' colspan='3' {0}><div id='divNotifyEmail' style='display:none;'>{1}<br/><input class='GridNormalTextBox' type='text' id='textNotifyEmail' name='textNotifyEmail' value='{2}' style='width:100%;' /></div></td>",
					CommonHelper.TableCellBorderWidthStyle("LR"),
					CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_ApproveNotifyEmail","作者邮箱地址"),
					CommonHelper.HtmlEscape(this.NotifyEmail)
					);
				sb.Append("</tr>\n");

				sb.Append("<tr>\n");
				// The label literal opens a three-column cell and the text area closes it; both
				// are added before a single Render call so they share that cell.
				pInput.AddLiteral(
					new PortalComponent.UI.PortalInput.PortalLiteral(
					string.Format("{0}<br/>",CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_ApproveMessage","审核意见")),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",3,TalnodorCellOpenCloseEnum.CellOpen,"BRL"))
					);

				pInput.AddTextArea(
					new PortalComponent.UI.PortalInput.PortalTextArea("ApproveMessage","GridNormalTextBox","100%",4,40,
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",3,TalnodorCellOpenCloseEnum.CellClose,"BRL"),this.ApproveMessage)
					);

				sb.Append(pInput.Render());
				sb.Append("</tr>\n");


				sb.Append("</table>\n\n");

				//隐藏数据
				sb.AppendFormat("<input type='hidden' name='hiddenTitle' value='{0}' />\n",CommonHelper.HtmlEscape(this.Title));
				// These hidden inputs, together with hiddenTitle above, carry the display fields
				// through the postback so BuildStoredProcedureParameterValues can restore them
				// without another database read.
				sb.AppendFormat("<input type='hidden' name='hiddenAuthor' value='{0}' />\n",CommonHelper.HtmlEscape(this.Author));
				sb.AppendFormat("<input type='hidden' name='hiddenUpdateTime' value='{0}' />\n",CommonHelper.HtmlEscape(this.UpdateTime));
				sb.AppendFormat("<input type='hidden' name='hiddenCulture' value='{0}' />\n",CommonHelper.HtmlEscape(this.Culture));
				sb.AppendFormat("<input type='hidden' name='hiddenPageDirectoryName' value='{0}' />\n",CommonHelper.HtmlEscape(this.PageDirectoryName));
				// KnowledgeID is an int, so it is written without escaping.
				sb.AppendFormat("<input type='hidden' name='hiddenKnowledgeID' value='{0}' />\n",this.KnowledgeID.ToString());
			
				s=sb.ToString();

			}
			catch(System.Exception e)
			{						
				s="";
				throw e;
			}
			return s;
		}

		#endregion

		#region  Web Callback Mehtods

		/// <summary>
		/// BuildStoredProcedureParameterValues 
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{	
			// Reads HttpContext.Current, so this method must run inside a web request.
			HttpRequest cRequest = HttpContext.Current.Request;
			PortalHashTable cParamValues = new PortalHashTable();
			bool pHidden		=this.Hidden;
			int pApproved		=this.Approved;
			int pNotify			=this.Notify;
			string pNotifyEmail	=this.NotifyEmail;
			string pApproveMessage=this.ApproveMessage;
			// A checkbox counts as ticked only when its posted value, trimmed and lowercased,
			// equals "on"; for example " ON " gives true, and any other value gives false.
			if(CommonHelper.ReplaceNullString(cRequest.Form["checkHidden"]).Trim().ToLower() == "on".Trim().ToLower())
				pHidden = true;
			else
				pHidden = false;
		
			if(CommonHelper.ReplaceNullString(cRequest.Form["checkApproved"]).Trim().ToLower() == "on".Trim().ToLower())
				pApproved = 1;
			else
				pApproved = 0;

			if(CommonHelper.ReplaceNullString(cRequest.Form["checkNotify"]).Trim().ToLower() == "on".Trim().ToLower())
				pNotify = 1;
			else
				pNotify = 0;

			// Both text values are trimmed; the approval message is read from the
			// textApproveMessage field.
			pNotifyEmail=CommonHelper.ReplaceNullString(cRequest.Form["textNotifyEmail"]).Trim();
			pApproveMessage=CommonHelper.ReplaceNullString(cRequest.Form["textApproveMessage"]).Trim();


			// Display fields are restored from the hidden inputs Render wrote, so after this call
			// the instance can be rendered again without calling DataBind.
			this.Title				=CommonHelper.ReplaceNullString(cRequest.Form["hiddenTitle"]).Trim();			
			this.Author				=CommonHelper.ReplaceNullString(cRequest.Form["hiddenAuthor"]).Trim();
			this.UpdateTime			=CommonHelper.ReplaceNullString(cRequest.Form["hiddenUpdateTime"]).Trim();
			this.Culture			=CommonHelper.ReplaceNullString(cRequest.Form["hiddenCulture"]).Trim();
			this.PageDirectoryName	=CommonHelper.ReplaceNullString(cRequest.Form["hiddenPageDirectoryName"]).Trim();
			this.KnowledgeID		=CommonHelper.ReplaceNullInt(cRequest.Form["hiddenKnowledgeID"]);

			// The local copies are written back only after every form value has been read, so the
			// instance ends up holding the posted state.
			this.Hidden			=pHidden;
			this.Approved			=pApproved;
			this.Notify			=pNotify;
			this.NotifyEmail		=pNotifyEmail;
			this.ApproveMessage	=pApproveMessage;
			
			// Only Hidden, Approved and ApproveMessage go into the returned table; Notify and
			// NotifyEmail stay on the instance for the caller to use.
			cParamValues.Add("Hidden",pHidden);
			cParamValues.Add("Approved",pApproved);
			cParamValues.Add("ApproveMessage",pApproveMessage);

			return cParamValues;
		}

		#endregion

		#region  存储过程:
		/// <summary>
		/// DataBind 调用存储过程读取知识库审核数据。
		/// </summary>
		public void DataBind()
		{
			try
			{
				// The content ID is the only parameter passed to KnowledgeApproveSelect.
				PortalHashTable vParamValues=new PortalHashTable("KnowledgeContentID",this.mKnowledgeContentID);
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure vDataAccess = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(PortalComponent.CommonHelper.BuiltInConnectionString,"KnowledgeApproveSelect",vParamValues);
				System.Data.DataTable vDataTable = (DataTable)vDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				// Only the first row is used; when there are no rows, every field keeps its
				// current value and Render shows the defaults.
				if(vDataTable.Rows.Count>=1)
				{
					System.Data.DataRow vDataRow = vDataTable.Rows[0];
					this.Title = PortalComponent.CommonHelper.ReplaceNullString(vDataRow["Title"].ToString());	
					this.Culture = PortalComponent.CommonHelper.ReplaceNullString(vDataRow["Culture"].ToString());	
					this.Author= PortalComponent.CommonHelper.ReplaceNullString(vDataRow["Author"].ToString());
					this.NotifyEmail= PortalComponent.CommonHelper.ReplaceNullString(vDataRow["AuthorEmail"].ToString());
					this.UpdateTime = PortalComponent.CommonHelper.ReplaceNullString(vDataRow["UpdateTime"].ToString());
					// Hidden is read from the column with false as the fallback value.
					this.Hidden = PortalComponent.CommonHelper.ReplaceNullBool(vDataRow["Hidden"].ToString(),false);
					// The KnowledgeApprove option picks the fallback for Approved: when it equals
					// "true" after trimming and lowercasing, an unreadable value becomes 0 (not
					// approved), otherwise 1. For example, an option of " True " and a null column
					// give Approved = 0.
					if(PortalComponent.CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower()=="true")
						this.Approved = PortalComponent.CommonHelper.ReplaceNullInt(vDataRow["Approved"].ToString(),0);
					else
						this.Approved = PortalComponent.CommonHelper.ReplaceNullInt(vDataRow["Approved"].ToString(),1);
					this.ApproveMessage = PortalComponent.CommonHelper.ReplaceNullString(vDataRow["ApproveMessage"].ToString());
					this.ApprovedBy= PortalComponent.CommonHelper.ReplaceNullString(vDataRow["ApprovedBy"].ToString());
					this.PageDirectoryName= PortalComponent.CommonHelper.ReplaceNullString(vDataRow["PageDirectoryName"].ToString());
					this.KnowledgeID=PortalComponent.CommonHelper.ReplaceNullInt(vDataRow["KnowledgeID"].ToString());

					// An empty or whitespace-only title is replaced by a localized placeholder so
					// the header row Render writes is not blank.
					if(this.Title.Trim().Length==0)
						this.Title=CommonHelper.GetResourceString("KnowledgeGet_CS_Render_NoTitle","没有标题");
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		#endregion

        
	}//知识库审核UI类 end
}
