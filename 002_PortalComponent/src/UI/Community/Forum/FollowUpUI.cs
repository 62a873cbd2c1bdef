/*
 * Renders the reply form for a forum follow-up, and turns the posted reply into stored-procedure
 * parameters. The form has a rich-text editor, an attachment upload and an auto-scale checkbox.
 * DataBind loads Content and AttachmentName through FollowUpSelect, and Render shows them.
 * BuildStoredProcedureParameterValues then reads the posted form back into the same fields and
 * returns Content and AttachmentName. An attachment name posted back from the page is kept only if
 * it matches the shape that new uploads get: CommunityAttachmentLogicalPath, then a GUID folder,
 * then a file name.
 */
namespace PortalComponent.UI.Community.Forum
{
	using System;
	using System.Web;
	using System.Text;
	using System.IO;
	using System.Data;
	using PortalComponent.BL;
	using PortalComponent.BL.DataAccess;
	using PortalComponent.UI.PortalInput;
	using PortalComponent.UI.PortalDataPresentation;

	public class FollowUpUI : PortalComponentBase
	{
		#region File Parameter
		/// <summary>
		/// Set to true only by BuildStoredProcedureParameterValues, when the delete checkbox was
		/// ticked. Nothing here resets it to false.
		/// </summary>
		public bool					DeleteAttachment = false;
		#endregion //File Parameter
		#region File Member Variable

		#region Common
		private string				mClientImagesLogicalPath = "";
		public string				ClientImagesLogicalPath
		{
			get{ return mClientImagesLogicalPath; }
			set{ mClientImagesLogicalPath = value; }
		}
		#endregion //Common

		#region FollowUp
		private int					mFollowUpID = 0;
		public int					FollowUpID
		{
			get{ return mFollowUpID; }
			set{ mFollowUpID = value; }
		}

		private string				mContent = "";
		public string				Content
		{
			get{ return mContent; }
			set{ mContent = value; }
		}

		private string				mAttachmentName = "";
		public string				AttachmentName
		{
			get{ return mAttachmentName; }
			set{ mAttachmentName = value; }
		}

		private HttpPostedFile		mAttachment = null;
		public HttpPostedFile		Attachment
		{
			get{ return mAttachment; }
			set{ mAttachment = value; }
		}
		#endregion //FollowUp

		#region Other
		/// <summary>
		/// Prefix for the names of new uploads, and the required start of any name posted back in
		/// hiddenAttachmentName. Set it before BuildStoredProcedureParameterValues runs, or an
		/// existing attachment name fails IsCommunityAttachmentName.
		/// </summary>
		public string				CommunityAttachmentLogicalPath = "";
		#endregion //Other

		#region Function
		private bool				mAutoScale = true;
		public bool					AutoScale
		{
			get{ return mAutoScale; }
			set{ mAutoScale = value; }
		}
		#endregion //Function

		#endregion //File Member Variable

		#region File Constructor
		public FollowUpUI()
		{
		}

		public FollowUpUI(string pClientImagesLogicalPath)
		{
			mClientImagesLogicalPath = pClientImagesLogicalPath;
		}

		public FollowUpUI(string pUserName,
			string pClientImagesLogicalPath,
			int pFollowUpID)
		{
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mFollowUpID = pFollowUpID;
		}
		#endregion //File Constructor

		#region Render Method
		/// <summary>
		/// pPageMode only affects the attachment cell. The existing attachment and its delete
		/// option appear only in Modify mode.
		/// </summary>
		public string Render(PageModeEnum pPageMode)
		{
			string			mMessage = "";

			StringBuilder	mStringBuilder = new StringBuilder("");

			try
			{
				mStringBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				PortalInput				mPortalInput = new PortalInput();

				PortalRoundCornerGrid	mPortalRoundCornerGrid = new PortalRoundCornerGrid(
					PortalRoundCornerGridEnum.GridHeader,
					CommonHelper.GetResourceString("FollowUpUI_CS_Reply", "回复"));
				mStringBuilder.Append(mPortalRoundCornerGrid.Render());

				mStringBuilder.AppendFormat("<table id='FollowUp' {0}>\n",
					"width='100%' border='0' cellspacing='0' cellpadding='8'");
				mStringBuilder.Append("<tr>\n");

				#region Content
				// The editor scripts below attach to element id textContent, and
				// BuildStoredProcedureParameterValues reads the posted field of that name. Stored
				// content goes through TinyCodeEscape before it is placed in the text area.
				mPortalInput.AddTextArea(new PortalTextArea(
					"Content",
					"TinyMce",
					"100%",
					20,
					100,
					new PortalTableElement(
						"GridNormal",
						ColumnSpanAmountEnum.Two,
						TalnodorCellOpenCloseEnum.CellOpenAndClose,
						"BLR"),
					CommonHelper.TinyCodeEscape(mContent)
					));
				mStringBuilder.Append(mPortalInput.Render());
				#endregion //Content

				mStringBuilder.Append("</tr>\n");

				#region Attachment
				// Stays empty unless the page is in Modify mode and the file at mAttachmentName
				// exists on disk. When empty, the attachment cell holds only the upload input.
				StringBuilder	mTmpStringBuilder = new StringBuilder("");
				if (pPageMode == PageModeEnum.Modify
					&& File.Exists(HttpContext.Current.Server.MapPath(mAttachmentName)))
				{
					mTmpStringBuilder.Append("<br/><br/>");
					mTmpStringBuilder.Append(CommonHelper.RenderResource(
						mClientImagesLogicalPath,
						mAttachmentName,
						true,
						true,
						true,
						false));
					mTmpStringBuilder.Append("<br/>");
					mTmpStringBuilder.Append("<span style='position:relative;left:-3px;top:1px;'>");
					// When this box is ticked the browser posts "on".
					// BuildStoredProcedureParameterValues then ignores any upload and clears the
					// name.
					mTmpStringBuilder.Append("<input type='checkbox' name='checkDeleteAttachment' id='checkDeleteAttachment' />");
					mTmpStringBuilder.Append("</span>");
					mTmpStringBuilder.Append("&nbsp;");
					mTmpStringBuilder.Append(CommonHelper.GetResourceString(
						"FollowUpUI_CS_AttachmentDelete", "删除这个附件"));
					// Echoes the current name, so an edit without a new upload keeps the
					// attachment. The value is HTML-escaped here and checked by
					// IsCommunityAttachmentName on post.
					mTmpStringBuilder.AppendFormat(
						"<input type='hidden' name='hiddenAttachmentName' id='hiddenAttachmentName' value='{0}' />",
						CommonHelper.HtmlEscape(mAttachmentName));
				}

				mStringBuilder.Append("<tr>\n");

				mPortalInput.AddCaption(new PortalCaption(
					CommonHelper.GetResourceString("FollowUpUI_CS_Attachment", "附件"),
					new PortalTableElement(
						"GridNormal",
						"1%",
						TalnodorCellOpenCloseEnum.CellOpenAndClose,
						"L")
					));
				mPortalInput.AddMisc(string.Format(
					"<td class='GridNormal' {0}><input class='GridNormalFile' type='file' name='fileAttachment' id='fileAttachment' />{1}</td>\n",
					CommonHelper.TableCellBorderWidthStyle("R"),
					mTmpStringBuilder.ToString()));

				mStringBuilder.Append(mPortalInput.Render());

				mStringBuilder.Append("</tr>\n");
				#endregion //Attachment

				#region AutoScale
				mStringBuilder.Append("<tr>\n");

				// Rendered checked on every call. The AutoScale property is not consulted here.
				mPortalInput.AddMisc(string.Format(
					"<td class='GridNormal' {0} colspan='2'><input type='checkbox' id='checkAutoScale' name='checkAutoScale' class='radio' checked />{1}</td>\n",
					CommonHelper.TableCellBorderWidthStyle("BLR"),
					CommonHelper.GetResourceString("RandomResourceUI_CS_Render_AutoScale", "图片缩至安全宽度")
					));

				mStringBuilder.Append(mPortalInput.Render());

				mStringBuilder.Append("</tr>\n");
				#endregion //AutoScale

				mStringBuilder.Append("</table>\n");

				PortalRoundCornerGrid	mPortalRoundCornerGridDescription = new PortalRoundCornerGrid(
					PortalRoundCornerGridEnum.GridFooter,
					CommonHelper.GetResourceString("FollowUpUI_CS_Description", "回复描述"));
				mStringBuilder.Append(mPortalRoundCornerGridDescription.Render());

				#region Edit Control
				// An option value of "2" (after trimming) loads TinyMCE, and any other value loads
				// the other editor. Both scripts target textContent, which is already in the
				// markup above them.
				if (CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
				{
					mStringBuilder.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\n");
					mStringBuilder.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");

					mStringBuilder.Append("tinyMCE.execCommand(\"mceAddControl\",false,\"textContent\");\t\t\n");

					mStringBuilder.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
					mStringBuilder.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
				}
				else
				{
					mStringBuilder.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\n");
					mStringBuilder.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");

					mStringBuilder.Append("var ContentEditor = new baidu.editor.ui.Editor();\t\t\t\t\t\n");
					mStringBuilder.Append("ContentEditor.render(\"textContent\");\t\t\t\t\t\t\t\t\n");

					mStringBuilder.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
					mStringBuilder.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
				}
				#endregion //Edit Control

				mMessage = mStringBuilder.ToString();
			}
			catch (Exception ex)
			{
				mMessage = "";
				throw ex;
			}
			finally
			{

			}

			return mMessage;
		}

		/// <summary>
		/// The locals start as copies of the fields and are written back together after all
		/// branches run. The returned table holds only Content and AttachmentName.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest				mRequest = HttpContext.Current.Request;

			PortalHashTable			mPortalHashTable = new PortalHashTable();
			#region Get Variables
			string					mContent = this.mContent;
			string					mAttachmentName = this.mAttachmentName;
			HttpPostedFile			mAttachment = this.mAttachment;
			// The default is true, so the delete branch, which never reads checkAutoScale, leaves
			// AutoScale true.
			bool					mAutoScale = true;

			// A missing field becomes empty and is trimmed. It is then run through JavascriptClean
			// and TinyMceClean; DataBind applies JavascriptUnClean when loading.
			mContent = CommonHelper.TinyMceClean(CommonHelper.JavascriptClean(CommonHelper.ReplaceNullString(mRequest.Form["textContent"]).Trim()));

			// Any value other than "on", compared without case, means keep or replace the
			// attachment.
			if (CommonHelper.ReplaceNullString(mRequest.Form["checkDeleteAttachment"], "").Trim().ToLower() != "on")
			{
				// Only the first posted file counts. A file with zero length or a blank file name
				// is treated as no upload.
				HttpFileCollection	mFileCollection= mRequest.Files;
				if (mFileCollection.Count > 0)
					if (mFileCollection[0].ContentLength > 0 && mFileCollection[0].FileName != "") mAttachment = mFileCollection[0];
					else mAttachment = null;
				else mAttachment = null;

				// Only the file-name part of the client path is kept. For example, a prefix of
				// "/Files/" and an upload "a.png" give "/Files/" + new GUID + "/a.png".
				if (mAttachment != null)
					mAttachmentName = string.Format("{0}{1}/{2}",
						CommunityAttachmentLogicalPath,
						System.Guid.NewGuid().ToString(),
						Path.GetFileName(mAttachment.FileName));
				else
				{
					// With no new upload, the earlier name comes from the hidden field. It is kept
					// only if it passes IsCommunityAttachmentName; otherwise it becomes empty.
					mAttachmentName = CommonHelper.ReplaceNullString(mRequest.Form["hiddenAttachmentName"]).Trim();
					if (!IsCommunityAttachmentName(mAttachmentName)) mAttachmentName = "";
				}

				if (CommonHelper.ReplaceNullString(mRequest.Form["checkAutoScale"]).Trim().ToLower() == "on") mAutoScale = true;
				else mAutoScale = false;
			}
			else
			{
				// Deleting clears both the name and the uploaded file, and raises DeleteAttachment
				// for the caller.
				DeleteAttachment = true;
				mAttachmentName = "";
				mAttachment = null;
			}

			this.mContent = mContent;
			this.mAttachmentName = mAttachmentName;
			this.mAttachment = mAttachment;
			this.mAutoScale = mAutoScale;
			#endregion //Get Variables

			#region Follow Up
			mPortalHashTable.Add("Content", (object)mContent);
			mPortalHashTable.Add("AttachmentName", (object)mAttachmentName);
			#endregion //Follow Up

			return mPortalHashTable;
		}

		/// <summary>
		/// Accepts only names of the form prefix + folder + "/" + file, the shape built above. The
		/// prefix is compared without case.
		/// </summary>
		private bool IsCommunityAttachmentName(string pAttachmentName)
		{
			if (pAttachmentName == ""
				|| !pAttachmentName.StartsWith(CommunityAttachmentLogicalPath, StringComparison.OrdinalIgnoreCase))
				return false;

			string	mRemainder = pAttachmentName.Substring(CommunityAttachmentLogicalPath.Length);
			// A backslash or colon anywhere after the prefix rejects the name.
			if (mRemainder.IndexOf('\\') >= 0 || mRemainder.IndexOf(':') >= 0) return false;

			string[]	mParts = mRemainder.Split('/');
			// Exactly one slash after the prefix is required. "g/a.png" gives two parts;
			// "g/x/a.png" gives three and is rejected.
			if (mParts.Length != 2) return false;
			foreach (string mPart in mParts)
				if (mPart.Trim() == "" || mPart.Trim('.', ' ') == "") return false;

			return true;
		}

		/// <summary>
		/// Only the first row is used. If no row comes back, mContent and mAttachmentName keep
		/// their earlier values.
		/// </summary>
		public void DataBind()
		{
			try
			{
				// The ID is sent negated under TopicID: FollowUpID 42 is passed as -42, together
				// with the user name.
				PortalHashTable				mPortalHashTable = new PortalHashTable(
					"TopicID",
					-mFollowUpID);
				mPortalHashTable.Add("User", (object)UserName);

				ExecuteStoredProcedure		mExecuteStoredProcedure = new ExecuteStoredProcedure(
					CommonHelper.BuiltInConnectionString,
					"FollowUpSelect",
					mPortalHashTable);
				DataTable					mDataTable = (DataTable)mExecuteStoredProcedure.Execute(
					ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

				if (mDataTable.Rows.Count >= 1)
				{
					DataRow				mDataRow = mDataTable.Rows[0];

					#region Variables
					// Reverses the JavascriptClean that BuildStoredProcedureParameterValues
					// applied before saving.
					mContent = CommonHelper.JavascriptUnClean(CommonHelper.ReplaceNullString(mDataRow["Content"].ToString()));
					mAttachmentName = CommonHelper.ReplaceNullString(mDataRow["AttachmentName"].ToString());
					#endregion //Variables
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{

			}
		}
		#endregion //Render Method
	}
}
