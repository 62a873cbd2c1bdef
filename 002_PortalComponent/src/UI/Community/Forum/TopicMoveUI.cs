/*
 * Renders a table of target forums for moving a topic, and collects the chosen forum IDs from the
 * post. Render lists every forum that ForumList returns, except the current ForumID. Each listed
 * forum gets a checkbox and a hidden ID field, both indexed from 0, and the number listed goes
 * into hiddenForumCount. BuildStoredProcedureParameterValues walks those indexes, builds a
 * comma-separated ID list, reads the keep-original flag, and stores both in fields and in the
 * returned table.
 */
namespace PortalComponent.UI.Community.Forum
{
	using System;
	using System.Web;
	using System.Text;
	using System.Threading;
	using System.Data;
	using PortalComponent.BL;
	using PortalComponent.BL.DataAccess;
	using PortalComponent.UI.PortalInput;
	using PortalComponent.UI.PortalDataPresentation;

	public class TopicMoveUI : PortalComponentBase
	{
		#region File Member Variable

		#region Common
		private string				mClientImagesLogicalPath = "";
		public string				ClientImagesLogicalPath
		{
			get{ return mClientImagesLogicalPath; }
			set{ mClientImagesLogicalPath = value; }
		}
		#endregion //Common

		#region Topic
		private int					mTopicID = 0;
		public int					TopicID
		{
			get{ return mTopicID; }
			set{ mTopicID = value; }
		}
		#endregion //Topic

		#region Forum
		private int					mForumID = 0;
		public int					ForumID
		{
			get{ return mForumID; }
			set{ mForumID = value; }
		}

		/// <summary>
		/// Stays null until BuildStoredProcedureParameterValues runs, which sets it to the
		/// comma-separated selected IDs.
		/// </summary>
		private string				mForumList = null;
		public string				ForumList
		{
			get{ return mForumList; }
		}
		#endregion //Forum

		#region Other
		/// <summary>
		/// Set only by BuildStoredProcedureParameterValues, from the posted checkKeepOriginal box.
		/// </summary>
		private bool				mKeepOriginal = false;
		public bool					KeepOriginal
		{
			get{ return mKeepOriginal; }
		}
		#endregion //Other
		#endregion //File Member Variable

		#region File Constructor
		public TopicMoveUI()
		{
		}

		public TopicMoveUI(string pUserName,
			string pClientImagesLogicalPath,
			int pTopicID,
			int pForumID)
		{
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mTopicID = pTopicID;
			mForumID = pForumID;
		}
		#endregion //File Constructor

		#region Render Method
		public string Render()
		{
			string			mMessage = "";

			StringBuilder	mStringBuilder = new StringBuilder("");

			try
			{
				mStringBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				PortalInput				mPortalInput = new PortalInput();

				// The forum list is requested for the current thread's culture name, for example
				// "en-US".
				PortalHashTable				mPortalHashTable = new PortalHashTable(
					"Culture",
					Thread.CurrentThread.CurrentCulture.Name);
				ExecuteStoredProcedure		mExecuteStoredProcedure = new ExecuteStoredProcedure(
					CommonHelper.BuiltInConnectionString,
					"ForumList",
					mPortalHashTable);
				DataTable					mDataTable = (DataTable)mExecuteStoredProcedure.Execute(
					ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

				int			mForumID = 0;
				string		mTitle = "";
				int			mTmpCount = 0;
				PortalRoundCornerGrid	mPortalRoundCornerGridTopic = new PortalRoundCornerGrid(
					PortalRoundCornerGridEnum.GridHeaderCap,
					"");
				mStringBuilder.Append(mPortalRoundCornerGridTopic.Render());
				mStringBuilder.AppendFormat("<table id='ForumList' {0}>\n",
					"width='100%' border='0' cellspacing='0' cellpadding='8'");
				mStringBuilder.Append("<tr>");
				mStringBuilder.AppendFormat("<td class='GridTitle' width='50%' {0}>{1}</td>",
					CommonHelper.TableCellBorderWidthStyle("BL"),
					CommonHelper.GetResourceString("TopicMoveUI_CS_Render_ForumName", "论坛名称"));
				// Both links receive the full row count, which includes the current forum that the
				// loop skips.
				mStringBuilder.AppendFormat("<td class='GridTitle' {0}>{1}&nbsp;[&nbsp;<a class='GridTitle' href='javascript:ForumCheckAll({4});'>{2}</a>&nbsp;]&nbsp;[&nbsp;<a class='GridTitle' href='javascript:ForumCheckNone({4});'>{3}</a>&nbsp;]</td>",
					CommonHelper.TableCellBorderWidthStyle("BR"),
					CommonHelper.GetResourceString("TopicMoveUI_CS_Render_ForumSelect", "选择"),
					CommonHelper.GetResourceString("TopicMoveUI_CS_Render_ForumSelectAll", "全选"),
					CommonHelper.GetResourceString("TopicMoveUI_CS_Render_ForumSelectNone", "全不选"),
					mDataTable.Rows.Count);
				mStringBuilder.Append("</tr>");
				foreach (DataRow mDataRow in mDataTable.Rows)
				{
					mForumID = CommonHelper.ReplaceNullInt(mDataRow["ID"].ToString());
					mTitle = CommonHelper.ReplaceNullString(mDataRow["Title"].ToString());

					// The current forum is skipped. mTmpCount advances only for listed rows, so
					// indexes run 0 to n-1 with no gaps, and checkbox Forum{n} pairs with
					// hiddenForumID{n}.
					if (mForumID != this.mForumID)
					{
						mStringBuilder.Append("<tr>\n");

						mPortalInput.AddMisc(string.Format("<td class='GridNormal' {0}>{1}</td>",
							CommonHelper.TableCellBorderWidthStyle("BL"),
							mTitle));
						mPortalInput.AddCheckBox(new PortalCheckBox(
							string.Format("Forum{0}", mTmpCount),
							"",
							new PortalTableElement(
							"GridNormal",
							TalnodorCellOpenCloseEnum.CellOpenAndClose,
							"BR"
							)));

						mStringBuilder.Append(mPortalInput.Render());

						mStringBuilder.Append("</tr>\n");

						// This hidden field carries the real forum ID for index n. The post side
						// only sees the index through the checkbox name.
						mStringBuilder.AppendFormat("<input type='hidden' name='hiddenForumID{0}' id='hiddenForumID{0}' value='{1}' />\n",
							mTmpCount,
							mForumID);

						mTmpCount++;
					}
				}
				mStringBuilder.Append("<tr>\n");

				mPortalInput.AddMisc(string.Format("<td class='GridTitle' {0}>{1}</td>",
					CommonHelper.TableCellBorderWidthStyle("BL"),
					CommonHelper.GetResourceString("TopicMoveUI_CS_Render_ForumKeepSource", "保留原始帖")));
				mPortalInput.AddCheckBox(new PortalCheckBox(
					"KeepOriginal",
					"",
					new PortalTableElement(
					"GridTitle",
					TalnodorCellOpenCloseEnum.CellOpenAndClose,
					"BR"
					)));

				mStringBuilder.Append(mPortalInput.Render());

				mStringBuilder.Append("</tr>\n");
				mStringBuilder.Append("</table>\n\n");

				PortalRoundCornerGrid	mPortalRoundCornerGridDescription = new PortalRoundCornerGrid(
					PortalRoundCornerGridEnum.GridFooter,
					CommonHelper.GetResourceString("TopicMoveUI_CS_Render_Description", "描述"));
				mStringBuilder.Append(mPortalRoundCornerGridDescription.Render());

				// This count bounds the loop in BuildStoredProcedureParameterValues. A forum
				// rendered beyond it would not be read.
				mStringBuilder.AppendFormat("<input type='hidden' name='hiddenForumCount' id='hiddenForumCount' value='{0}' />\n",
					mTmpCount);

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

		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest				mRequest = HttpContext.Current.Request;

			PortalHashTable				mPortalHashTable = new PortalHashTable();
			StringBuilder				mForumList = new StringBuilder("");
			bool						mKeepOriginal = this.mKeepOriginal;

			// The "KeepOriginal" checkbox is read back as checkKeepOriginal; it counts as ticked
			// only if it posts "on", compared without case.
			if (CommonHelper.ReplaceNullString(mRequest.Form["checkKeepOriginal"], "").Trim().ToLower() == "on") mKeepOriginal = true;
			else mKeepOriginal = false;
			// A count of 0 skips the loop and leaves the forum list empty.
			int				mForumCnt = CommonHelper.ReplaceNullInt(mRequest.Form["hiddenForumCount"]);
			for (int mForumIndex = 0; mForumIndex <= mForumCnt - 1; mForumIndex++)
				if (CommonHelper.ReplaceNullString(mRequest.Form[string.Format("checkForum{0}", mForumIndex)]).Trim().ToLower() == "on")
					if (mForumIndex < mForumCnt - 1) mForumList.AppendFormat("{0},", CommonHelper.ReplaceNullInt(mRequest.Form[string.Format("hiddenForumID{0}", mForumIndex)]));
					else mForumList.AppendFormat("{0}", CommonHelper.ReplaceNullInt(mRequest.Form[string.Format("hiddenForumID{0}", mForumIndex)]));

			#region Topic Move
			// Stores the posted flag in the field that KeepOriginal exposes.
			mKeepOriginal = this.mKeepOriginal = mKeepOriginal;
			this.mForumList = mForumList.ToString();

			// The flag is passed as bool text, "True" or "False".
			mPortalHashTable.Add("KeepOriginal", mKeepOriginal.ToString());
			mPortalHashTable.Add("ForumList", mForumList.ToString());
			#endregion //Topic Move

			return mPortalHashTable;
		}
		#endregion //Render Method
	}
}
